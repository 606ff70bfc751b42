using BRIREVAN.SocialPlatforms;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using UnityEngine.UI;

namespace BRIREVAN.UI
{
    /// <summary>
    /// A UI element of type button that displays in-game while in a LevelComplete screen phase.
    /// </summary>
    public class ShareButton : EventHandler
    {
        #region FIELDS

        /// <summary>
        /// Region passed to Game.ShareScreenCapture when sharing.
        /// </summary>
        public GameObject screenCaptureRegion;
        public Image buttonIcon;
        public Sprite spriteAndroid;
        public Sprite spriteIOS;

        #endregion FIELDS
        #region METHODS

        /// <summary>
        /// Use this for mono behaviour init, this happens in the Unity Awake()
        /// </summary>
        private void Awake()
        {

        }

        #region EVENT

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        public override void SubscribeEvents()
        {
            // Capture events toggle the icon and Action3 input triggers sharing. UnsubscribeEvents
            // removes all three listeners again.
            Events.AddListener<ScreenCaptureBeforeEvent>(OnScreenCaptureBefore);
            Events.AddListener<ScreenCaptureAfterEvent>(OnScreenCaptureAfter);
			Events.AddListener<InputActionEvent>(OnInputAction);
		}

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<ScreenCaptureBeforeEvent>(OnScreenCaptureBefore);
            Events.RemoveListener<ScreenCaptureAfterEvent>(OnScreenCaptureAfter);
			Events.RemoveListener<InputActionEvent>(OnInputAction);
		}

		/// <summary>
		/// Called when input action event is raised.
		/// </summary>
		/// <param name="e">Event args.</param>
		void OnInputAction(InputActionEvent e)
		{
			// Action3 starts the same share as clicking the button.
			if (e.InputAction == InputAction.Action3)
			{
				OnShare();
			}
		}

		/// <summary>
		/// Called when the screen capture before event is raised.
		/// </summary>
		/// <param name="e">Event args.</param>
		void OnScreenCaptureBefore(ScreenCaptureBeforeEvent e)
        {
            // Hides the icon so it does not appear in the captured image.
            buttonIcon.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called when the screen capture after event is raised.
        /// </summary>
        /// <param name="e">Event args.</param>
        void OnScreenCaptureAfter(ScreenCaptureAfterEvent e)
        {
            // Restores the icon only while this button's object is still active. If the object was
            // deactivated during the capture, the icon stays hidden.
            if (gameObject.activeSelf)
                buttonIcon.gameObject.SetActive(true);
        }
        #endregion EVENT

        #region UI CALLBACKS
        /// <summary>
        /// Starts sharing a screen capture of the capture region.
        /// </summary>
        public virtual void OnShare()
        {

            // user clicked the button - perform action
            StartCoroutine(Game.ShareScreenCapture(screenCaptureRegion, null));
        }

        #endregion UI CALLBACKS
        #endregion METHODS
    }
}
