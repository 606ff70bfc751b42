using BRIREVAN.Boards;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the autoplayer starts playing a board.
    /// </summary>
    public class BoardAutoplayerPlayEvent : Event
    {
        public IBoard Board { get; set; }
    }
}
