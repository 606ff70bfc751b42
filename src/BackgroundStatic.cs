using UnityEngine;
using BRIREVAN.Events;

namespace BRIREVAN
{
    // Subclasses BehaviourBase (from BRIREVAN framework):
    [ExecuteInEditMode]
    public class BackgroundStatic : BehaviourBase
    {
        public Color cameraColor = new Color(0.7019608f, 0.8f, 0.8784314f, 1); //B3CCE0FF

        #region Private Methods
        // Called when a behaviour becomes enabled and active.
        void OnEnable()
        {
            // ExecuteInEditMode applies the colour in the editor as well. This needs a camera
            // tagged MainCamera.
            Camera.main.backgroundColor = cameraColor;
        }
        #endregion

    }
}
