using BRIREVAN.Boards;
using BRIREVAN.Tokens;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a picked up token is released.
    /// </summary>
    public class BoardReleaseEvent : Event
    {
        public IBoard Board { get; set; }

        public Token Token { get; set; }
    }
}
