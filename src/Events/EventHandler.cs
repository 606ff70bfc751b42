using BRIREVAN.Audio;
using BRIREVAN.Network;
using BRIREVAN.Products;
using BRIREVAN.Sprites;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Behaviour that listens to events while it is enabled: OnEnable subscribes and OnDisable
    /// unsubscribes. It also gives its subclasses the shared services.
    /// </summary>
    public abstract class EventHandler : BehaviourBase, IEventHandler
    {
        public AudioManager AudioManager
        {
            get { return Product.Instance.AudioManager; }
        }

        public NetworkManager NetworkManager
        {
            get { return NetworkManager.Instance; }
        }

        /// <summary>
        /// The pool of the loaded scenes, or null when there is none.
        /// </summary>
        public ObjectPool ObjectPool
        {
            get { return ObjectPool.Instance; }
        }

        public SpriteManager SpriteManager
        {
            get { return SpriteManager.Instance; }
        }

        protected virtual void OnEnable()
        {
            SubscribeEvents();
        }

        protected virtual void OnDisable()
        {
            UnsubscribeEvents();
        }

        public abstract void SubscribeEvents();

        public abstract void UnsubscribeEvents();
    }
}
