namespace BRIREVAN.Events
{
    /// <summary>
    /// Something that listens to events while it is active.
    /// </summary>
    public interface IEventHandler
    {
        void SubscribeEvents();

        void UnsubscribeEvents();
    }
}
