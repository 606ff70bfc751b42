namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when the screen manager is enabled.
    /// </summary>
    public class ScreenManagerEnableEvent : Event
    {
    }
}
