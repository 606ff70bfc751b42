using System.Collections;
using UnityEngine;

namespace BRIREVAN.Behaviours
{
    /// <summary>
    /// Destroys this game object immediately after waiting the given number of seconds.
    /// </summary>
    public class AutoDestroy : BehaviourBase
    {
        public float secondsToWait = 5.0f;
        
        /// <summary>
        /// Start runs as a coroutine, so the wait begins on the object's first frame.
        /// </summary>
        IEnumerator Start()
        {
			yield return WaitFor.Seconds(secondsToWait);
            // DestroyImmediate removes the object at once, not at the end of the frame.
            DestroyImmediate(this.gameObject);
        }
    }
}
