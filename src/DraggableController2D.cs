/*
 * Drags this object with the mouse: while dragging, it follows the cursor's world point at its own
 * depth, and the system cursor stays hidden until the button is released.
 */
using UnityEngine;

namespace BRIREVAN {
    public class DraggableController2D : BehaviourBase {
        void OnMouseDown() {
        }

        void OnMouseDrag() {
            var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = gameObject.transform.position.z; // dock object to current "painting" plane
            gameObject.transform.position = mousePosition;

            Cursor.visible = false;
        }

        void OnMouseUp() {
            Cursor.visible = true;
        }
    }
}
