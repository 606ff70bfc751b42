using BRIREVAN.Boards;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the autoplayer stops.
    /// </summary>
    public class BoardAutoplayerStopEvent : Event
    {
        public IBoard Board { get; set; }
    }
}
