/*
 * Turns a press on the second-stick axes of Rewired's first player into a new global gravity of
 * 9.8 along the pressed direction. When changeGravityInMotion is off, the press is ignored while
 * this object's body is still moving. The inspector field physicsEngine decides whether Physics or
 * Physics2D gravity changes, and so which body's speed is checked.
 */
using BRIREVAN;
using Rewired;
using UnityEngine;


namespace BRIREVAN {
    public class GravityController2D : BehaviourBase {
        private Player input;

        public bool changeGravityInMotion = true;

        private Vector2 inputVector;

        public PhysicsEngine physicsEngine = PhysicsEngine.Physics3D;
        private Rigidbody Rigidbody;
        private Rigidbody2D Rigidbody2D;


        private void Awake() {
            inputVector = new Vector2();
            Rigidbody = GetComponent<Rigidbody>();
            Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        // Update is called once per frame
        private void Update() {
            if (ReInput.isReady == false)
                return;

            if (input == null)
                input = ReInput.players.GetPlayer(0);

            // Only the frame a direction is first pressed counts; holding it does nothing more.
            if (input.GetButtonDown("Vertical2") || input.GetNegativeButtonDown("Vertical2") || input.GetButtonDown("Horizontal2") || input.GetNegativeButtonDown("Horizontal2")) { 
                if (changeGravityInMotion == false) {
                    if (physicsEngine == PhysicsEngine.Physics3D) {
                        // The limits differ: 0.2 for the 3D body and 0.1 for the 2D one. A blocked
                        // press returns before any gravity change.
                        if (Rigidbody.velocity.magnitude > 0.2f) {
                            Debug.Log(string.Format("GravityController2D.Update() can't change gravity. velocity.magnitude={0}, IsSleeping()={1}", GetComponent<Rigidbody>().velocity.magnitude, GetComponent<Rigidbody>().IsSleeping()));
                            return;
                        }
                    }
                    else {
                        if (Rigidbody2D.velocity.magnitude > 0.1f) {
                            Debug.Log(string.Format("GravityController2D.Update() can't change gravity. Check changeGravityInMotion."));
                            return;
                        }
                    }
                }


                // Horizontal wins over vertical. Example: x 0.7 and y 0.7 give (9.8, 0), and y
                // only counts when x reads exactly zero.
                inputVector.x = input.GetAxis("Horizontal2");
                inputVector.y = input.GetAxis("Vertical2");

                if (inputVector.x > 0) {
                    inputVector.x = 9.8f;
                    inputVector.y = 0f;
                } 
                else if (inputVector.x < 0) {
                    inputVector.x = -9.8f;
                    inputVector.y = 0f;
                } 
                else if (inputVector.y > 0) {
                    inputVector.x = 0f;
                    inputVector.y = 9.8f;
                } 
                else if (inputVector.y < 0) {
                    inputVector.x = 0f;
                    inputVector.y = -9.8f;
                }

            
                // If both axes read zero on the press frame, gravity stays as it was.
                if (inputVector != Vector2.zero) {
                    if (physicsEngine == PhysicsEngine.Physics3D) { 
                        Debug.Log(string.Format("GravityController2D.Update() Change of gravity detected, original vectors: Physics.gravity={0}, Physics.gravity.normalized={1}", Physics.gravity, Physics.gravity.normalized));
                    
                        // The Vector2 widens with z = 0, so any depth component of 3D gravity is
                        // replaced.
                        Physics.gravity = inputVector;
                    }
                    else {
                        Debug.Log(string.Format("GravityController2D.Update() Change of gravity detected, original vectors: Physics2D.gravity={0}, Physics2D.gravity.normalized={1}", Physics2D.gravity, Physics2D.gravity.normalized));
                    
                        Physics2D.gravity = inputVector;
                    }

                    Debug.Log(string.Format("GravityController2D.Update() New gravity vector: inputVector={0}", inputVector));
                }
            }
        }
    }
}
