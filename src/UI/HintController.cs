using UnityEngine;
using Events = BRIREVAN.Events;

namespace BRIREVAN.UI {
    /// <summary>
    /// Handles hint display events
    /// </summary>
	[RequireComponent(typeof(MessageText))]
    public class HintController : Events.EventHandler {

        // Internal members
        private MessageText messageText;
		/// <summary>
		/// True only between SubscribeEvents and UnsubscribeEvents.
		/// </summary>
		private bool listening;


		// ------------------------------------------------------------------------
		// MonoBehaviour lifecycle
		//

        void Awake() {
            // RequireComponent guarantees a MessageText on this object.
            messageText = GetComponent<MessageText>();
        }


		// ------------------------------------------------------------------------
		// Event.EventHandler implementation
		//

        public override void SubscribeEvents() {
            // Events
            Events.AddListener<Events.UI.ScreenOpenEvent>(OnScreenOpen);
            Events.AddListener<Events.UI.HintEvent>(OnHint);
			Events.AddListener<Events.UI.SelectEvent>(OnSelect);
			Events.AddListener<Events.UI.DeselectEvent>(OnDeselect);
			Events.AddListener<Events.UI.PointerEnterEvent>(OnPointerEnter);
			Events.AddListener<Events.UI.PointerExitEvent>(OnPointerExit);
			listening = true;
        }
        public override void UnsubscribeEvents() {
			// This is cleared before the listeners are removed.
			listening = false;
            // Events
            Events.RemoveListener<Events.UI.ScreenOpenEvent>(OnScreenOpen);
            Events.RemoveListener<Events.UI.HintEvent>(OnHint);
			Events.RemoveListener<Events.UI.SelectEvent>(OnSelect);
			Events.RemoveListener<Events.UI.DeselectEvent>(OnDeselect);
			Events.RemoveListener<Events.UI.PointerEnterEvent>(OnPointerEnter);
			Events.RemoveListener<Events.UI.PointerExitEvent>(OnPointerExit);
        }


		// ------------------------------------------------------------------------
		// Private
		//

		/// <summary>
		/// Handles ScreenOpenEvent.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnScreenOpen(Events.UI.ScreenOpenEvent e) {
			if (listening && messageText != null) {
				// Opening any screen clears the hint left over from the previous screen.
				messageText.OnUpdate(string.Empty);
			}
		}

        /// <summary>
        /// Handles HintEvents
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnHint(Events.UI.HintEvent e) {
			// The "{0}" format turns a null hint into an empty string instead of passing null on.
			messageText.OnUpdate(string.Format("{0}", e.Hint));
        }

		/// <summary>
		/// Handles selection events.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelect(Events.UI.SelectEvent e) {
			messageText.OnUpdate(string.Format("{0}", e.Hint));
		}

		/// <summary>
		/// Handles deselect events.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDeselect(Events.UI.DeselectEvent e) {
			// This clears whatever hint is showing, including one set by a different element
			// since.
			messageText.OnUpdate(string.Empty);
		}

		/// <summary>
		/// Handles pointer enter events.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPointerEnter(Events.UI.PointerEnterEvent e) {
			messageText.OnUpdate(string.Format("{0}", e.Hint));
		}

		/// <summary>
		/// Handles pointer exit events.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPointerExit(Events.UI.PointerExitEvent e) {
			messageText.OnUpdate(string.Empty);
		}

    }
}
