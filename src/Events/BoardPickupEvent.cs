using BRIREVAN.Boards;
using BRIREVAN.Tokens;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a token is picked up.
    /// </summary>
    public class BoardPickupEvent : Event
    {
        public IBoard Board { get; set; }

        public Token Token { get; set; }
    }
}
