using System.Collections;
using System.Collections.Generic;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace BRIREVAN.UI
{
    /// <summary>
    /// The screens of the loaded screen scenes, by id; the ScreenManager opens screens through it.
    /// One screen is open at a time. A screen's object is active while it opens, is open and
    /// closes; its animator's "Open" flag drives the transitions, and it is deactivated once the
    /// animator rests in "Closed".
    /// </summary>
    public class ScreenController
    {
        private const string OpenTransitionName = "Open";
        private const string ClosedStateName = "Closed";

        private readonly Dictionary<ScreenId, Screen> screens = new Dictionary<ScreenId, Screen>();
        private readonly MonoBehaviour owner;

        /// <summary>
        /// The coroutines that follow the transitions run on owner.
        /// </summary>
        public ScreenController(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The open screen, or null.
        /// </summary>
        public Screen Current { get; private set; }

        /// <summary>
        /// Registers the screens (inactive ones too) of the loaded scene with this name. They wait
        /// inactive until opened.
        /// </summary>
        public void InitializeScreens(string sceneName)
        {
            foreach (GameObject root in SceneManager.GetSceneByName(sceneName).GetRootGameObjects())
            {
                foreach (Screen screen in root.GetComponentsInChildren<Screen>(true))
                {
                    screens[screen.id] = screen;
                    if (screen != Current)
                    {
                        screen.State = ScreenState.Inactive;
                        screen.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the screen with this id, closing the one open before, and raises ScreenOpenEvent.
        /// Returns false when no loaded screen has this id.
        /// </summary>
        public bool OpenScreen(ScreenId id)
        {
            Screen screen;
            if (!screens.TryGetValue(id, out screen) || screen == null)
            {
                return false;
            }

            if (screen != Current)
            {
                // The outgoing screen keeps its selection, so returning to it restores focus.
                if (Current != null)
                {
                    Current.Selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
                    Close(Current);
                }

                Current = screen;
                screen.gameObject.SetActive(true);
                screen.State = ScreenState.Opening;
                screen.animator.SetBool(OpenTransitionName, true);
                UIContainer.SetSelected(screen.Selected != null ? screen.Selected : UIContainer.FindFirstEnabledSelectable(screen.gameObject));
                owner.StartCoroutine(ActivateDelayed(screen));
            }

            EventManager.Instance.Raise(new ScreenOpenEvent() { Screen = screen });
            return true;
        }

        private void Close(Screen screen)
        {
            screen.State = ScreenState.Closing;
            screen.animator.SetBool(OpenTransitionName, false);
            owner.StartCoroutine(DisableDelayed(screen));
        }

        /// <summary>
        /// The screen is Active once its animator has run and its open transition is over, unless
        /// it was closed meanwhile.
        /// </summary>
        private IEnumerator ActivateDelayed(Screen screen)
        {
            yield return null;
            while (screen.animator.IsInTransition(0))
            {
                yield return null;
            }
            if (screen.State == ScreenState.Opening)
            {
                screen.State = ScreenState.Active;
            }
        }

        /// <summary>
        /// Polls until the animator rests in "Closed", then deactivates the screen, unless it was
        /// opened again meanwhile.
        /// </summary>
        private IEnumerator DisableDelayed(Screen screen)
        {
            bool closedStateReached = false;
            bool wantToClose = true;

            while (!closedStateReached && wantToClose)
            {
                if (!screen.animator.IsInTransition(0))
                {
                    closedStateReached = screen.animator.GetCurrentAnimatorStateInfo(0).IsName(ClosedStateName);
                }
                wantToClose = !screen.animator.GetBool(OpenTransitionName);
                yield return new WaitForEndOfFrame();
            }

            if (wantToClose)
            {
                screen.gameObject.SetActive(false);
                screen.State = ScreenState.Inactive;
            }
        }
    }
}
