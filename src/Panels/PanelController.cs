/*
 * Runs a set of child panels as pages. On enable it collects them, hides them and opens one, and
 * next and previous step through them in list order. Opening a panel sets the "Open" bool on its
 * Animator. Closing clears the bool and starts a coroutine that deactivates the panel only once
 * its animator reaches the "Closed" state. The selected UI object is saved per panel and restored
 * when that panel opens again. East and West input actions either simulate a press on the assigned
 * buttons or call OnNext and OnPrevious directly, and every open raises a breadcrumb event with
 * the current index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIREVAN.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BRIREVAN.Panels {
    public class PanelController: BRIREVAN.UI.UIContainer {
        #region Public
        public List<Panel> Panels {
            get;
            set;
        }

        public Panel CurrentPanel {
            get;
            private set;
        }
        #endregion
        #region Inspector
        public Panel initiallyOpen;
        public BRIREVAN.UI.SelectableController buttonPrevious;
        public BRIREVAN.UI.SelectableController buttonNext;
        #endregion
        #region Internal
        private const string OpenTransitionName = "Open";
        private const string ClosedStateName = "Closed";

        /// <summary>
        /// The animator of the panel currently shown or opening. It is null when nothing is open,
        /// and the guard in OpenPanel compares against it.
        /// </summary>
        private Animator openAnimator;
        private int openParameterId;

        /// <summary>
        /// Rebuilt on every enable. Passing true to GetComponentsInChildren includes inactive
        /// panels, and the list order, which drives next and previous, follows the order they are
        /// returned in. Because Id is the upper-cased name, "Intro" and "INTRO" count as duplicates
        /// and the later one is skipped.
        /// </summary>
        private void Initialize() {
            Panels = new List<Panel>();
            Panel[] chidren = transform.GetComponentsInChildren<Panel>(true);
            foreach (Panel panel in chidren) {
                if (string.IsNullOrEmpty(panel.Id) == false) {
                    if (Panels.Exists(p => {
                        return p.Id == panel.Id;
                    }) == false) {
                        Panels.Add(panel);
                        // Every accepted panel starts hidden; OpenPanel reactivates the one that
                        // is shown.
                        panel.gameObject.SetActive(false);
                    } else {
                        Log.Error("PanelController.Initialize() panel={0} id is duplicated. Ignoring panel.", panel);
                    }
                } else {
                    Log.Error("PanelController.Initialize() panel={0} does not have an id assigned", panel);
                }
            }
            openParameterId = Animator.StringToHash(OpenTransitionName);
        }

        public override void SubscribeEvents() {
            base.SubscribeEvents();
            Events.AddListener<InputActionEvent>(OnInputAction);
        }

        public override void UnsubscribeEvents() {
            base.UnsubscribeEvents();
            Events.RemoveListener<InputActionEvent>(OnInputAction);
        }

        private void OnInputAction(InputActionEvent e) {
            switch (e.InputAction) {
                case InputAction.East:
                    if (buttonNext != null) {
                        StartCoroutine(SimulateButtonPress(buttonNext.gameObject));
                    } else {
                        OnNext();
                    }
                    break;
                case InputAction.West:
                    if (buttonPrevious != null) {
                        StartCoroutine(SimulateButtonPress(buttonPrevious.gameObject));
                    } else {
                        OnPrevious();
                    }
                    break;
            }
        }

        /// <summary>
        /// Needs at least one accepted panel when initiallyOpen is unset, since Panels[0] is read.
        /// initiallyOpen is opened even if it was left out of Panels, in which case its index is
        /// -1.
        /// </summary>
        protected override void OnEnable() {
            base.OnEnable();
            Initialize();

            if (initiallyOpen != null) {
                OpenPanel(initiallyOpen);
            } else {
                OpenPanel(Panels[0]);
            }
        }

        protected virtual void Start() {
            ConfigureUIWidgets();
        }

        protected override void OnDisable() {
            // Cleared so that after re-enabling, OpenPanel does not treat the first panel's
            // animator as already open and return early while Initialize has just hidden it.
            openAnimator = null;
            base.OnDisable();
        }

        /// <summary>
        /// Requires CurrentPanel. For keyboard or controller input it selects the panel's
        /// remembered object, or else the first enabled selectable under its animator. Mouse mode
        /// selects nothing.
        /// </summary>
        protected override InputMode ConfigureInputMode(InputMode mode = InputMode.None) {
            mode = base.ConfigureInputMode(mode);
            switch (mode) {
                case InputMode.Mouse:
                    break;
                case InputMode.Keyboard:
                case InputMode.Controller:
                    GameObject defaultGO = CurrentPanel.Selected;
                    if (defaultGO == null) {
                        defaultGO = FindFirstEnabledSelectable(CurrentPanel.animator.gameObject);
                    }
                    SetSelected(defaultGO);
                    break;
                default:
                    if (Game != null) {
                        Log.Error("PanelController.ConfigureInputMode({0}) unexpected InputMode", mode);
                    }
                    break;
            }
            return mode;
        }

        #endregion
        #region Navigation
        /// <summary>
        /// Does nothing on the last panel, and OnPrevious does the same on the first. Example: with
        /// three panels and the second open, index 1 moves to 2 here.
        /// </summary>
        public virtual void OnNext() {
            int index = Panels.FindIndex(p => {
                return p.Id == CurrentPanel.Id;
            });
            if (index < (Panels.Count - 1)) {
                Panel panel = Panels[index + 1];
                OpenPanel(panel);
            }
        }

        public virtual void OnPrevious() {
            int index = Panels.FindIndex(p => {
                return p.Id == CurrentPanel.Id;
            });
            if (index > 0) {
                Panel panel = Panels[index - 1];
                OpenPanel(panel);
            }
        }
        #endregion
        #region Panels
        /// <summary>
        /// Returns true if the Panel id was found, false otherwise
        /// </summary>
        public bool OpenPanel(string id) {
            Panel panel = Panels.Find(p => {
                return p.Id == id;
            });
            if (panel != null) {
                OpenPanel(panel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Order matters here. The new panel is activated first, and the outgoing panel stores the
        /// current selection before anything is reselected. The old panel is then closed and the
        /// new selection set. Input mode is configured only while it is still None, which means on
        /// the first open.
        /// </summary>
        public void OpenPanel(Panel panel) {
            Animator anim = panel.animator;
            // Reopening the panel that is already open does nothing, which keeps CloseCurrent from
            // closing the panel being opened.
            if (openAnimator == anim) {
                return;
            }

            anim.gameObject.SetActive(true);
            GameObject newPreviouslySelected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;

            if (CurrentPanel != null) {
                CurrentPanel.Selected = newPreviouslySelected;
            }

            CloseCurrent();

            GameObject defaultGO = panel.Selected;
            if (defaultGO == null) {
                defaultGO = FindFirstEnabledSelectable(anim.gameObject);
            }
            SetSelected(defaultGO);

            CurrentPanel = panel;

            if (inputMode == InputMode.None) {
                inputMode = ConfigureInputMode();
            }

            openAnimator = anim;
            // Setting Open to true also makes any DisablePanelDelayed still running for this
            // animator stop without hiding the panel.
            openAnimator.SetBool(openParameterId, true);

            ConfigureUIWidgets();
        }

        public virtual void ConfigureUIWidgets() {
            int index = Panels.FindIndex(p => {
                return p.Id == CurrentPanel.Id;
            });

            // The buttons are updated only when both are assigned. Example: with three panels at
            // index 0, previous is disabled and next enabled; at index 2 it is the reverse.
            if (buttonNext != null && buttonPrevious != null) {
                buttonPrevious.Interactable = (index > 0);
                buttonNext.Interactable = (index < (Panels.Count - 1));
            }

            // Index is -1 when CurrentPanel is not in Panels.
            Events.Raise(new BRIREVAN.Events.UI.BreadcrumbHighlightEvent() {
                Sender = this,
                Index = index,
                CrumbCount = Panels.Count
            });
        }

        /// <summary>
        /// Sends pointer enter and submit at once, then pointer exit after the
        /// WaitFor.Seconds(0.2f) yield.
        /// </summary>
        protected virtual IEnumerator SimulateButtonPress(GameObject go) {
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.submitHandler);
            yield return WaitFor.Seconds(0.2f);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerExitHandler);
        }
        
        public void CloseCurrent() {
            if (openAnimator == null) {
                return;
            }

            openAnimator.SetBool(openParameterId, false); // start animation
            StartCoroutine(DisablePanelDelayed(openAnimator)); // start coroutine checking the state of the animation
            // Cleared after the coroutine has been handed the animator, so the coroutine keeps its
            // own reference while the controller treats nothing as open.
            openAnimator = null;
        }

        /// <summary>
        /// Polls layer 0 at the end of each frame. The panel is deactivated only after a frame in
        /// which the animator is out of transition, in the "Closed" state, and Open is still false.
        /// If Open turns true first, the loop ends and the panel stays active.
        /// </summary>
        IEnumerator DisablePanelDelayed(Animator anim) {
            bool closedStateReached = false;
            bool wantToClose = true;

            while (!closedStateReached && wantToClose) {
                if (!anim.IsInTransition(0)) {
                    closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(ClosedStateName);
                }
                wantToClose = !anim.GetBool(openParameterId);
                yield return new WaitForEndOfFrame();
            }

            if (wantToClose) {
                anim.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
