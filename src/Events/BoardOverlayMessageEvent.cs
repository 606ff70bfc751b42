using BRIREVAN.Boards;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised to show a message over the board.
    /// </summary>
    public class BoardOverlayMessageEvent : Event
    {
        public IBoard Board { get; set; }

        public string Message { get; set; }
    }
}
