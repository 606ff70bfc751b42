/*
 * Spins the object about its local negative Z axis at speed degrees per second.
 */
using UnityEngine;

namespace BRIREVAN.Behaviours
{
    public class RotateTransform : BehaviourBase
    {
        public float speed = 1.0f;
        
        void Update()
        {
            transform.Rotate(Vector3.back * speed * Time.deltaTime);
        }
    }
}
