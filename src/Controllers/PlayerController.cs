/*
 * Drives the player entity from Rewired's first player. Each physics step while the entity is
 * grounded, the Horizontal and Vertical axes become a target velocity turned to match the current
 * gravity direction. The clamped difference from the present velocity is then applied as a
 * velocity change. The entity's physics engine decides whether forces and gravity go to the 3D or
 * the 2D body and settings.
 */
using BRIREVAN.Entities;
using Rewired;
using UnityEngine;


namespace BRIREVAN.Controllers {
    public class PlayerController : BehaviourBase {

        /// <summary>
        /// Fetched on first use in FixedUpdate, once ReInput reports ready.
        /// </summary>
        private Player input;

        private Entity player;

        public float maxVelocityChange = 5f;
        public bool canJump = true;
        public float jumpHeight = 2f;

        private PhysicsEngine physicsEngine;
        private Vector2 inputVector;
        private Rigidbody Rigidbody;
        private Rigidbody2D Rigidbody2D;


        public Vector3 Gravity {
            get { return this.GetGravity(); }
            set { this.SetGravity(value); }
        }

        public Entity Player {
            get { return player; }
        }

        private void Awake() {
            // A missing entity is only logged here, but Start reads Player.PhysicsEngine without a
            // check.
            player = GetComponent<Entity>(); // entity is here from the design viewpoint not a child object
            if (player == null) {
                Log.Error(string.Format("PlayerController.Awake() unable to find player entity"));
            }
        }

        // Use this for initialization
        private void Start() {
            physicsEngine = Player.PhysicsEngine;
            inputVector = new Vector2();
            Rigidbody = GetComponent<Rigidbody>();
            Rigidbody2D = GetComponent<Rigidbody2D>();

            // Only the body that matches the engine is touched. A lower center of mass makes the
            // body harder to tip.
            if (physicsEngine == PhysicsEngine.Physics3D) {
                Rigidbody.centerOfMass = new Vector3(0f, -0.4f, 0f);
            }
            else {
                Rigidbody2D.centerOfMass = new Vector3(0f, -0.4f, 0f);
            }
        }

        private void FixedUpdate() {
            // GetPlayer needs Rewired initialised, so the step is skipped until then.
            if (ReInput.isReady == false)
                return;

            if (input == null)
                input = ReInput.players.GetPlayer(0);

            // Input steers only while the entity touches a collider; in the air, momentum and
            // gravity alone move it.
            if (Player.Grounded) {
                inputVector.x = input.GetAxis("Horizontal");
                inputVector.y = input.GetAxis("Vertical");

                if (inputVector.x != 0 || inputVector.y != 0) {
                    // Calculate how fast we should be moving
                    Vector3 targetVelocity;
                    // Turns the stick so that it is relative to the floor gravity points at. Down
                    // leaves it as it is, up negates both axes, right maps (x, y) to (y, -x), and
                    // every other gravity falls to the last branch. Example: with gravity right,
                    // the stick right (1, 0) gives (0, -1).
                    if (Gravity.normalized == Vector3.up) { 
                        targetVelocity = new Vector3(-inputVector.x, -inputVector.y, 0f);
                    } 
                    else if (Gravity.normalized == Vector3.down) {
                        targetVelocity = new Vector3(inputVector.x, inputVector.y, 0f);
                    } 
                    else if (Gravity.normalized == Vector3.right) {
                        targetVelocity = new Vector3(inputVector.y, -inputVector.x, 0f);
                    }
                    else {
                        targetVelocity = new Vector3(-inputVector.y, inputVector.x, 0f);
                    }

                    // Converts from this object's local axes to world space, so the body's
                    // rotation also turns the motion.
                    targetVelocity = transform.TransformDirection(targetVelocity);

                    // Multiply with the walking speed
                    targetVelocity *= Player.speed;

                    // Apply a force that attempts to reach our target velocity
                    Vector3 velocity = Player.Velocity;
                    // Each axis is limited to ±maxVelocityChange per step. Example: target 5 and
                    // current -2 give a change of 7, clamped to 5. Zeroing z keeps the motion on
                    // the play plane.
                    Vector3 velocityChange = (targetVelocity - velocity);
                    velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
                    velocityChange.y = Mathf.Clamp(velocityChange.y, -maxVelocityChange, maxVelocityChange);
                    velocityChange.z = 0;

                    // The Vector3 converts to Vector2 for the overload, dropping z. In 2D,
                    // VelocityChange arrives as Impulse.
                    AddForce(velocityChange, ForceMode.VelocityChange);
                }
            }
        }

        /// <summary>
        /// Uses v = sqrt(2gh). Example: jumpHeight 2 with gravity 9.81 gives sqrt(39.24), about
        /// 6.26.
        /// </summary>
        protected float CalculateJumpVerticalSpeed() {
            return Mathf.Sqrt(2f * jumpHeight * Gravity.magnitude);
        }

        protected void AddForce(Vector2 direction, ForceMode mode = ForceMode.Force) {
            AddForce(direction.x, direction.y, mode);
        }

        protected void AddForce(float x = 0f, float y = 0f, ForceMode mode = ForceMode.Force) {
            if (physicsEngine == PhysicsEngine.Physics3D) { 
                Rigidbody.AddForce(new Vector3(x, y, 0f), mode);
            }
            else {
                // Only Force maps to Force; every other mode, VelocityChange included, becomes
                // Impulse.
                ForceMode2D mode2D = mode == ForceMode.Force ? ForceMode2D.Force : ForceMode2D.Impulse;
                Rigidbody2D.AddForce(new Vector2(x, y), mode2D);
            }
        }

        /// <summary>
        /// Reads the global gravity for the engine in use; the 2D Vector2 widens with z = 0.
        /// </summary>
        protected virtual Vector3 GetGravity() {
            if (physicsEngine == PhysicsEngine.Physics3D) {
                return Physics.gravity;
            }
            return Physics2D.gravity;
        }

        /// <summary>
        /// Changes gravity for every body simulated by that engine, not just this one.
        /// </summary>
        protected virtual void SetGravity(Vector3 value) {
            if (physicsEngine == PhysicsEngine.Physics3D) {
                Physics.gravity = value;
            }
            else {
                Physics2D.gravity = value;
            }
        }
    }
}
