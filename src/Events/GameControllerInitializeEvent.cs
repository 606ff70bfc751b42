using BRIREVAN.Controllers.Game;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a game controller starts, so the game takes it as its controller.
    /// </summary>
    public class GameControllerInitializeEvent : Event
    {
        public IGameController Controller { get; set; }
    }
}
