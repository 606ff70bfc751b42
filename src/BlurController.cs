/*
 * Turns the required blur image effect off whenever a SceneOpenEvent arrives and back on whenever
 * a ScreenOpenEvent arrives, by listening on the shared event bus. Awake caches the blur component
 * after the base setup. The null checks skip a handler that fires before that cache is filled.
 */
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace BRIREVAN {
    /// <summary>
    /// The attribute makes the editor add a BlurOptimized, so GetComponent in Awake has one to
    /// find.
    /// </summary>
    [RequireComponent(typeof(BlurOptimized))]
    public class BlurController : EventHandlerConditional {
        #region Private fields

        private BlurOptimized blur;

        #endregion Private fields

        protected override void Awake() {
            base.Awake();
            this.blur = GetComponent<BlurOptimized>();
        }

        #region IEventHandler implementation

        /// <summary>
        /// UnsubscribeEvents must remove these same two handlers, or they stay registered on the
        /// bus.
        /// </summary>
        public override void SubscribeEvents() {
            this.Events.AddListener<SceneOpenEvent>(OnSceneOpen);
            this.Events.AddListener<ScreenOpenEvent>(OnScreenOpen);
        }

        public override void UnsubscribeEvents() {
            this.Events.RemoveListener<SceneOpenEvent>(OnSceneOpen);
            this.Events.RemoveListener<ScreenOpenEvent>(OnScreenOpen);
        }

        #endregion IEventHandler implementation

        #region Private methods

        private void OnSceneOpen(SceneOpenEvent e) {
            if (this.blur != null)
                this.blur.enabled = false;
        }

        private void OnScreenOpen(ScreenOpenEvent e) {
            if (this.blur != null)
                this.blur.enabled = true;
        }

        #endregion Private methods
    }
}
