/*
 * Turns the object about its own forward axis in discrete jumps of angle degrees, one jump after
 * every duration seconds, for as long as the component stays enabled.
 */
using System.Collections;
using UnityEngine;

namespace BRIREVAN.Behaviours
{
    public class RotateTransformSteps : BehaviourBase
    {
        public float angle = -45.0f;
        public float duration = 0.5f;

        public void OnEnable()
        {
            StartCoroutine(Rotate());
        }
        public void OnDisable()
        {
            // Ends the loop so that a later OnEnable starts one coroutine instead of adding a
            // second.
            StopAllCoroutines();
        }
        public IEnumerator Rotate()
        {
            while(true)
            {
                yield return WaitFor.Seconds(duration);
                transform.RotateAround(transform.position, transform.forward, angle);
            }
        }
    }
}
