using BRIREVAN.Commands;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Shows a commentary in the prompt; listeners act on handled events only.
    /// </summary>
    public class CommentaryDisplayCommandEvent : CommandEvent
    {
        /// <summary>
        /// Null or empty hides the prompt.
        /// </summary>
        public string Commentary { get; set; }
    }
}
