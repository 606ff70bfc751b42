/*
 * On a left click, casts a physics ray from the main camera through the cursor. The number keys
 * one to three are checked only on frames without a click, and Update is virtual so subclasses can
 * extend it.
 */
using BRIREVAN;
using UnityEngine;


namespace BRIREVAN {
    public class RaycastController : MonoBehaviour {
        protected virtual void Update() {
            if (Input.GetMouseButtonDown(0)) {
                var mousePosition = Input.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {

                }
            }
            else if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3)) {

            }
        }
    }
}
