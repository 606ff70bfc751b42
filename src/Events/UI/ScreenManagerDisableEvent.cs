namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when the screen manager is disabled.
    /// </summary>
    public class ScreenManagerDisableEvent : Event
    {
    }
}
