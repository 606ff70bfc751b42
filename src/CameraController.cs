using UnityEngine;
using AutoMotion;
using Rewired;


namespace BRIREVAN {
    public class CameraController : BehaviourBase {
        private Player input;

        public float lookRotation = 90.0f;


        public Vector3 playPosition = new Vector3(5f, 3.1f, 4.25f);
        public float animationDuration = 0.7f;
        private Vector3 dockedPosition;

        private void Awake() {
            dockedPosition = transform.position;
        }

        // Update is called once per frame
        void Update() {
            if (input == null)
                input = ReInput.players.GetPlayer(0);


            if (input.GetButtonDown("Horizontal2")) {
                // Stopping running coroutines first keeps two RotateTo calls from competing for
                // the same transform.
                StopAllCoroutines();

                // Snaps to the next multiple of lookRotation above the current yaw. Example at 90:
                // yaw 135 gives 1, plus 1, so the target is 180. A yaw a hair below a multiple, as
                // a finished rotation leaves it, counts as that multiple.
                int lookRotationMultiplier = Mathf.FloorToInt(transform.localEulerAngles.y / lookRotation + 0.01f) + 1;
                StartCoroutine(transform.RotateTo(Quaternion.Euler(0, lookRotationMultiplier * lookRotation, 0), animationDuration));
            } 
            else if (input.GetNegativeButtonDown("Horizontal2")) {
                StopAllCoroutines();

                var lookRotationMultiplier = Mathf.FloorToInt(transform.localEulerAngles.y / lookRotation + 0.01f) - 1;
                // Adding 360 keeps the angle from going negative. Example: at yaw 0 the multiplier
                // is -1 and the target is 270.
                StartCoroutine(transform.RotateTo(Quaternion.Euler(0, (360 + lookRotationMultiplier * lookRotation), 0), animationDuration));
            }
            else if (input.GetButtonDown("Vertical2")) {
                // These branches do not stop earlier coroutines, so the move and the tilt run in
                // parallel over the same duration.
                StartCoroutine(transform.MoveTo(playPosition, animationDuration));
                StartCoroutine(transform.RotateTo(Quaternion.Euler(90, 0, 0), animationDuration));
            } 
            else if (input.GetNegativeButtonDown("Vertical2")) {
                StartCoroutine(transform.MoveTo(dockedPosition, animationDuration));
                StartCoroutine(transform.RotateTo(Quaternion.identity, animationDuration));
            }
        }
    }
}
