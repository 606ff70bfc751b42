/*
 * Turns off interaction on this object's CanvasGroup while the screen manager is enabled and turns
 * it back on when the manager is disabled, driven by the two screen manager events.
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
    public class CanvasGroupInteractableController : EventHandler
    {
        private CanvasGroup canvasGroup;

        /// <summary>
        /// Cached in Awake for both handlers; RequireComponent makes sure a CanvasGroup exists on
        /// this object.
        /// </summary>
        private void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<ScreenManagerEnableEvent>(OnScreenManagerEnable);
            Events.AddListener<ScreenManagerDisableEvent>(OnScreenManagerDisable);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<ScreenManagerEnableEvent>(OnScreenManagerEnable);
            Events.RemoveListener<ScreenManagerDisableEvent>(OnScreenManagerDisable);
        }

        #region Event Handling

        /// <summary>
        /// Until the first event arrives the group keeps whatever interactable value it was given
        /// in the scene.
        /// </summary>
        protected virtual void OnScreenManagerEnable(ScreenManagerEnableEvent e)
        {
            canvasGroup.interactable = false;
        }

        protected virtual void OnScreenManagerDisable(ScreenManagerDisableEvent e)
        {
            canvasGroup.interactable = true;
        }

        #endregion
    }
}
