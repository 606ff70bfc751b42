using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN
{
    /// <summary>
    /// Base of the project's behaviours: gives access to the game and to the event manager.
    /// Declares no Unity messages, so subclasses are free to declare their own Awake, OnEnable, ...
    /// </summary>
    public class BehaviourBase : MonoBehaviour
    {
        /// <summary>
        /// The running game, or null while no GameManager exists yet.
        /// </summary>
        public GameManager Game
        {
            get { return Singleton<GameManager>.Instance; }
        }

        public EventManager Events
        {
            get { return EventManager.Instance; }
        }
    }
}
