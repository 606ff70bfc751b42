/*
 * Switches raycast blocking on this object's CanvasGroup with the input mode reported by
 * InputModeChangeEvent: off for controller input, on for any other mode.
 */
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupRaycastController : EventHandler
    {
        private CanvasGroup canvasGroup;

        /// <summary>
        /// The CanvasGroup is fetched again on every enable, after the base class has run;
        /// RequireComponent makes sure one is present.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            canvasGroup = GetComponent<CanvasGroup>();
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<InputModeChangeEvent>(OnInputModeChange);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<InputModeChangeEvent>(OnInputModeChange);
        }

        #region Event Handling

        protected virtual void OnInputModeChange(InputModeChangeEvent e)
        {
            // Only Controller turns blocking off; every other mode turns it on.
            if(e.InputMode == InputMode.Controller)
            {
                // Raycasting doesn't matter with controller input
                canvasGroup.blocksRaycasts = false;
            }
            else
            {
                // Raycasting needs to be set when switching back to touch/mouse for defining blocks
                canvasGroup.blocksRaycasts = true;
            }
        }

        #endregion
    }
}
