/*
 * Sets the global physics gravity vector for the whole scene when this component starts.
 */
using UnityEngine;

namespace BRIREVAN.Behaviours
{
    public class Gravity : BehaviourBase
    {
        public Vector3 gravity = new Vector3(0.0f, -9.8f, 0.0f);

        // Use this for initialization
        void Start()
        {
            Physics.gravity = gravity;
        }
    }

}
