namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a touch on a token ends.
    /// </summary>
    public class TokenTouchUpEvent : Event
    {
    }
}
