/*
 * Holds a light reference and two per-platform intensity values set in the inspector.
 */
using BRIREVAN;
using UnityEngine;


namespace BRIREVAN.Controllers {
    public class LightController : BehaviourBase {
        public Light sceneLight;
        public float iPhoneIntensity = 0.5f;
        public float AndroidIntensity = 0.5f;

        private void Awake() {
        }
    }
}
