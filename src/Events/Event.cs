namespace BRIREVAN.Events
{
    /// <summary>
    /// Base of every event raised through the EventManager. It holds no data, so serialized
    /// subclasses (network, cloud, recorded commands) carry only their own members.
    /// </summary>
    public class Event
    {
    }
}
