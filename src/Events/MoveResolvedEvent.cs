using BRIREVAN.Boards;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the board has resolved a move.
    /// </summary>
    public class MoveResolvedEvent : Event
    {
        public IBoard Board { get; set; }
    }
}
