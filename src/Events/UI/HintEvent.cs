using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Shows a hint text.
    /// </summary>
    public class HintEvent : CommandEvent
    {
        public string Hint { get; set; }
    }
}
