using BRIREVAN.Controllers.Game;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the game controller is initialized and ready.
    /// </summary>
    public class GameControllerInitializedEvent : Event
    {
        public IGameController Controller { get; set; }
    }
}
