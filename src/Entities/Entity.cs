/*
 * Represents a physics-driven game object that records where it started, tracks whether it touches
 * anything, and raises its own death event. Awake picks the 3D engine when a Rigidbody is present
 * and 2D otherwise. The Velocity property, which PlayerController also uses, reads and writes
 * through the body that choice names. A 3D collision faster than terminalVelocity raises
 * EntityDiedEvent, and Spawn returns the object to its recorded spawn point.
 */
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN.Entities {
    public class Entity : EventHandler, IResetable, IEntity {
        /// <summary>
        /// Set and cleared only by the collision callbacks below.
        /// </summary>
        private bool grounded = false;

        private PhysicsEngine physicsEngine;

        protected Rigidbody Rigidbody;
        protected Rigidbody2D Rigidbody2D;

        public float speed = 5f;
        public float terminalVelocity = 4f;


        public string Id {
            get; set;
        }

        public Vector3 SpawnPoint {
            get; set;
        }

        public bool Grounded {
            get { return this.grounded; }
        }

        public PhysicsEngine PhysicsEngine {
            get { return this.physicsEngine; }
        }

        public Vector3 Velocity {
            get { return this.GetVelocity(); }
            set { this.SetVelocity(value); }
        }

        private void Awake() {
            // Stored as a local position, so Spawn puts the object back relative to its parent.
            this.SpawnPoint = transform.localPosition;
            this.Rigidbody = GetComponent<Rigidbody>();
            this.Rigidbody2D = GetComponent<Rigidbody2D>();
            if (this.Rigidbody != null) {
                this.physicsEngine = PhysicsEngine.Physics3D;
            } 
            else {
                // Any object without a 3D Rigidbody counts as 2D.
                this.physicsEngine = PhysicsEngine.Physics2D;
            }
        }

        #region IEventHandler implementation

        public override void SubscribeEvents() {
        }

        public override void UnsubscribeEvents() {
        }

        #endregion IEventHandler implementation

        #region IResetable implementation

        public void Reset() {
        }

        #endregion IResetable implementation

        #region IEntity implementation

        public void Spawn() {
            transform.localPosition = this.SpawnPoint;
        }

        #endregion IEntity implementation

        /// <summary>
        /// Compares squared speeds to skip a square root. Example: terminalVelocity 4 gives a
        /// threshold of 16, so a hit at relative speed 5 (25) raises the event. A terminalVelocity
        /// of zero or less turns the check off, and near-zero contacts below 0.1 never count.
        /// </summary>
        protected virtual void OnCollisionEnter(Collision collision) {
            if (this.terminalVelocity > 0) {
                var sqrSpeed = collision.relativeVelocity.sqrMagnitude;
                if (sqrSpeed > 0.1f && sqrSpeed > this.terminalVelocity * this.terminalVelocity) {
                    this.Events.Raise(new EntityDiedEvent() {
                        Entity = this
                    });
                }
            }
        }

        /// <summary>
        /// Grounded means touching any collider, not only floors. 2D bodies get the 2D messages
        /// below, which do the same.
        /// </summary>
        protected virtual void OnCollisionStay() {
            if (this.grounded == false) {
                this.grounded = true;
            }
        }

        /// <summary>
        /// Any ending contact clears the flag, even if other contacts remain, until the next Stay
        /// callback sets it again.
        /// </summary>
        protected virtual void OnCollisionExit() {
            if (this.grounded) {
                this.grounded = false;
            }
        }

        /// <summary>
        /// The 2D messages forward to the 3D handlers, so both engines share one grounded flag.
        /// </summary>
        protected virtual void OnCollisionStay2D() {
            OnCollisionStay();
        }

        protected virtual void OnCollisionExit2D() {
            OnCollisionExit();
        }

        protected virtual Vector3 GetVelocity() {
            if (this.physicsEngine == PhysicsEngine.Physics3D) {
                return Rigidbody.velocity;
            }
            // The 2D velocity widens with z = 0; SetVelocity drops z in the 2D case.
            return Rigidbody2D.velocity;
        }

        protected virtual void SetVelocity(Vector3 value) {
            if (this.physicsEngine == PhysicsEngine.Physics3D) {
                Rigidbody.velocity = value;
            }
            else {
                Rigidbody2D.velocity = value;
            }
        }

        public override string ToString() {
            // Adds the tuning values to the base text for logging.
            return string.Format("{0}, speed: {1}, terminalVelocity: {2}", base.ToString(), this.speed, this.terminalVelocity);
        }
    }
}
