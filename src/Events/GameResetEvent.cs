namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the game is reset.
    /// </summary>
    public class GameResetEvent : Event
    {
        public GameManager Game { get; set; }
    }
}
