using BRIREVAN.Boards;
using BRIREVAN.Tokens;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a move is refused by the board.
    /// </summary>
    public class BoardInvalidMoveEvent : Event
    {
        public IBoard Board { get; set; }

        public Coordinate From { get; set; }

        public Coordinate To { get; set; }

        public Token FromToken { get; set; }

        /// <summary>
        /// The target token; null when the move hit nothing.
        /// </summary>
        public Token ToToken { get; set; }
    }
}
