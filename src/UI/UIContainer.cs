using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRIREVAN.UI
{
    /// <summary>
    /// Base of the UI parts that move the selection for keyboard and controller players (panels,
    /// scroller views, the level-up panel, the player buttons). Subclasses override
    /// ConfigureInputMode to select their control; it runs again whenever the input mode changes.
    /// </summary>
    public abstract class UIContainer : BRIREVAN.Events.EventHandler
    {
        /// <summary>
        /// The input mode last configured; None until then.
        /// </summary>
        protected InputMode inputMode;

        public override void SubscribeEvents()
        {
            Events.AddListener<InputModeChangeEvent>(OnInputModeChange);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<InputModeChangeEvent>(OnInputModeChange);
        }

        protected virtual void OnInputModeChange(InputModeChangeEvent e)
        {
            ConfigureInputMode(e.InputMode);
        }

        /// <summary>
        /// Picks the effective mode: None means the game's current input mode (None stays None
        /// while there is no game). Records it in inputMode and returns it.
        /// </summary>
        protected virtual InputMode ConfigureInputMode(InputMode mode = InputMode.None)
        {
            if (mode == InputMode.None && Game != null)
            {
                mode = Game.InputMode;
            }
            inputMode = mode;
            return mode;
        }

        /// <summary>
        /// The first active and interactable selectable under root (root included), or null.
        /// </summary>
        public static GameObject FindFirstEnabledSelectable(GameObject root)
        {
            foreach (Selectable selectable in root.GetComponentsInChildren<Selectable>())
            {
                if (selectable.isActiveAndEnabled && selectable.IsInteractable())
                {
                    return selectable.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Makes go the selected object of the event system (null clears the selection).
        /// </summary>
        public static void SetSelected(GameObject go)
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(go);
            }
        }
    }
}
