namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when an object pool is created.
    /// </summary>
    public class ObjectPoolCreateEvent : Event
    {
    }
}
