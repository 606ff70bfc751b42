namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when any key or button goes down.
    /// </summary>
    public class InputAnyKeyDownEvent : Event
    {
    }
}
