/*
 * Toggles a pause flag each time the Pause button is released, then every frame sets timeScale to
 * 0 while paused and to 1 otherwise.
 */
using UnityEngine;

namespace BRIREVAN {
    public class PauseController : BehaviourBase {
        private bool paused = false;

        private void Update() {
            if (Input.GetButtonUp("Pause")) {
                this.paused = !this.paused;
            }

            if (this.paused) {
                Time.timeScale = 0f;
            }
            else {
                Time.timeScale = 1f;
            }
        }
    }
}
