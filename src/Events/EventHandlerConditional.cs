namespace BRIREVAN.Events
{
    /// <summary>
    /// EventHandler whose subclasses prepare themselves in Awake, before OnEnable subscribes.
    /// </summary>
    public abstract class EventHandlerConditional : EventHandler
    {
        protected virtual void Awake()
        {
        }
    }
}
