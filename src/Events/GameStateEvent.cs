namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised on every change of the game state.
    /// </summary>
    public class GameStateEvent : Event
    {
        public GameManager Game { get; set; }

        /// <summary>
        /// The new state.
        /// </summary>
        public GameState State { get; set; }
    }
}
