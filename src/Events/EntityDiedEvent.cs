using BRIREVAN.Entities;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when an entity dies.
    /// </summary>
    public class EntityDiedEvent : Event
    {
        public IEntity Entity { get; set; }
    }
}
