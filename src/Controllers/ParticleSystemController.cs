/*
 * On wake, in edit mode as well as play mode, moves the required particle system's renderer onto
 * the sorting layer named by sortingLayerName.
 */
using BRIREVAN;
using UnityEngine;


namespace BRIREVAN.Controllers {
    [RequireComponent(typeof(ParticleSystem))]
    [ExecuteInEditMode()]
    public class ParticleSystemController : BehaviourBase {
        public string sortingLayerName = "UI";

        private ParticleSystem particles;

        private void Awake() {
            this.particles = GetComponent<ParticleSystem>();
            var pr = particles.GetComponent<Renderer>();
            pr.sortingLayerName = this.sortingLayerName;
        }
    }
}
