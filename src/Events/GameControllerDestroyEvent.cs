namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the game controller is destroyed.
    /// </summary>
    public class GameControllerDestroyEvent : Event
    {
    }
}
