using UnityEngine;


namespace BRIREVAN {
    /// <summary>
    /// Inspection camera. F focuses on the object under the mouse, Alt with left drag orbits the
    /// Target, and Command+Alt with left drag pans. The wheel dollies along the view axis. Input
    /// counts only while the mouse is inside the screen.
    /// </summary>
    public class CameraOrbitController : BehaviourBase {
        private const string INPUT_MOUSE_SCROLLWHEEL = "Mouse ScrollWheel";
        private const string INPUT_MOUSE_X = "Mouse X";
        private const string INPUT_MOUSE_Y = "Mouse Y";

        private const float MIN_CAM_DISTANCE = 2.0f;
        private const float MAX_CAM_DISTANCE = 40f;

        protected float distance;

        [SerializeField]
        protected Transform target = null;

        [Range(0.1f, 15f)]
        public float orbitSpeed = 6.0f;
        [Range(0.1f, 15f)]
        public float translateSpeed = 1.0f;
        [Range(0.1f, 15f)]
        public float zoomSpeed = 0.8f;

        public Transform Target {
            get { return GetTarget(); }
            set { SetTarget(value); }
        }

        /// <summary>
        /// Distance is measured to the target, or to the world origin when there is none.
        /// </summary>
        protected void OnEnable() {
            if (target == null)
                distance = Vector3.Distance(transform.position, Vector3.zero);
            else
                distance = Vector3.Distance(transform.position, target.position);
        }

        /// <summary>
        /// Virtual accessors let subclasses change where the target is read from and stored.
        /// </summary>
        protected virtual Transform GetTarget() {
            return target;
        }

        protected virtual void SetTarget(Transform value) {
            target = value;
        }

        public void OrbitCamera(Vector3 t, float y_rotate, float x_rotate) {
            // clear roll each time we rotate it.
            var local = transform.eulerAngles;
            local.z = 0; // clear roll.
            transform.eulerAngles = local;

            /*
             * InspectionOrbitCamera:
             * 1. Clear z rotation from previous call, to avoid tilted rotations with roll. Well, in most cases :-)
             * 2. rotate depending on x_rotate and y_rotate using t as the rotation's origin.
             */

            transform.RotateAround(t, Vector3.up, y_rotate);
            // Pitch is applied around the camera's own left axis, which turns with the yaw. LookAt
            // then re-aims at t, so the camera always faces the pivot after orbiting.
            transform.RotateAround(t, transform.rotation * Vector3.left, x_rotate);
            transform.LookAt(t);
        }

        Bounds CalculateBounds(GameObject go) {
            // Get the bounds of the container and its direct and indirect children
            var b = new Bounds(go.transform.position, Vector3.zero);
            // The bounds start as a zero-size box at the object's position, so the result contains
            // that point even when no renderer is found.
            var objects = go.GetComponentsInChildren(typeof(Renderer));
            foreach (Renderer r in objects)
                b.Encapsulate(r.bounds);
            return b;
        }

        void FocusCameraOnGameObject(Camera c, GameObject go) {
            var b = CalculateBounds(go);
            var s = b.size;

            // Calculate the radius of a sphere using the diagonal size of the bounds
            float boundsRadius = Mathf.Max(s.x, Mathf.Max(s.y, s.z));

            // Calculate the camera distance from where to look at
            float distance = boundsRadius / Mathf.Sin(c.fieldOfView * Mathf.Deg2Rad / 2.0f);

            // Apply to the camera position
            c.transform.position = go.transform.position + transform.rotation * Vector3.forward * -distance;
        }

        protected void LateUpdate() {
            bool mouseIsInGameScreen =
                Input.mousePosition.y > 0 && Input.mousePosition.y < Screen.height
                && Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width;

            if (mouseIsInGameScreen) {
                if (Input.GetKeyDown(KeyCode.F)) {
                    var mousePosition = Input.mousePosition;
                    var ray = Camera.main.ScreenPointToRay(mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                        Target = hit.transform;
                        FocusCameraOnGameObject(Camera.main, hit.transform.gameObject);
                    }
                }
                else {
                    // Command+Alt is checked before plain Alt, so panning and orbiting never run
                    // together.
                    if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKey(KeyCode.LeftAlt)) {
                        if (Input.GetMouseButton(0)) {
                            var moveX = Input.GetAxis(INPUT_MOUSE_X);
                            var moveY = Input.GetAxis(INPUT_MOUSE_Y);
                            var pos = transform.position;
                            // Pans opposite to the mouse in world x and y, scaled by
                            // translateSpeed.
                            pos.x += -moveX * translateSpeed;
                            pos.y += -moveY * translateSpeed;
                            transform.position = pos;
                        }
                    }
                    else {
                        if (Input.GetMouseButton(0) && (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) && this.Target != null) {
                            // Orbit
                            var mousex = Input.GetAxis(INPUT_MOUSE_X);
                            var mousey = -Input.GetAxis(INPUT_MOUSE_Y);

                            // The two negations cancel, so x_rotate is the raw Mouse Y times
                            // orbitSpeed. Orbiting waits until Target is set.
                            this.OrbitCamera(this.Target.position, mousex * this.orbitSpeed, -mousey * this.orbitSpeed);
                        }
                        else if (Input.GetAxis(INPUT_MOUSE_SCROLLWHEEL) != 0) {
                            // Zoom
                            var wheel = Input.GetAxis(INPUT_MOUSE_SCROLLWHEEL);
                            // distance is reused here as this frame's dolly step. Example: wheel
                            // 0.1, zoomSpeed 0.8 at 60 fps moves about 0.13 forward.
                            distance = wheel * zoomSpeed * 100 * Time.deltaTime;
                            transform.Translate(0, 0, distance);
                        }
                    }
                }
            }
        }
    }
}
