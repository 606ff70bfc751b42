/*
 * Keeps the keyboard or controller selection on a sensible command player button as the player's
 * state changes, and turns F8 and F9 presses into step and play requests. Each handled state event
 * moves State into PreviousState and then re-runs ConfigureInputMode. The base UIContainer decides
 * the input mode there, and the selection is only changed for Keyboard or Controller.
 */
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.UI;
using Rewired;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Listen for input events to act on the Command Player system.
    /// </summary>
    public class CommandPlayerInputHandler : UIContainer
    {
        #region Public members

        public GameObject buttonPlay;
        public GameObject buttonPause;
        public GameObject buttonStep;
        public GameObject buttonReload;

        #endregion    

        #region Private members

        /// <summary>
        /// Lets a Paused state remember whether it came from Stepping, and lets Playing take focus
        /// only when it is first entered.
        /// </summary>
        private CommandPlayerState PreviousState { get; set; }
        private CommandPlayerState State { get; set; }

        #endregion

        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        private void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (e.Handled == true)
            {
                PreviousState = State;
                State = e.State;

                ConfigureInputMode();
            }
        }

        protected override InputMode ConfigureInputMode(InputMode mode = InputMode.None)
        {
            mode = base.ConfigureInputMode(mode);

            if (mode == InputMode.Keyboard || mode == InputMode.Controller)
            {
                switch (State)
                {
                    // Selection is left alone while stepping, so repeated step presses keep focus
                    // on the step button.
                    case CommandPlayerState.Stepping:
                        break;

                    case CommandPlayerState.Ready:
                        SetSelected(buttonPlay);                        
                        break;

                    case CommandPlayerState.Paused:
                        // A pause that ends a step keeps focus on buttonStep for the next step;
                        // any other pause offers buttonPlay.
                        if (PreviousState == CommandPlayerState.Stepping)
                        {
                            SetSelected(buttonStep);
                        }
                        else
                        {
                            SetSelected(buttonPlay);
                        }
                        break;

                    case CommandPlayerState.Playing:
                        // Repeated Playing events do not pull focus back to pause, so the user can
                        // move to other buttons during playback.
                        if (PreviousState != CommandPlayerState.Playing)
                        {
                            SetSelected(buttonPause);
                        }
                        break;

                    default:
                        // For every other state, the first enabled selectable under this
                        // GameObject gets focus, if there is one.
                        GameObject selectable = FindFirstEnabledSelectable(gameObject);
                        if (selectable != null)
                        {
                            SetSelected(selectable);
                        }
                        break;
                }
            }

            return mode;
        }

        /// <summary>
        /// Polled every frame, because GetKeyDown only reports a key on the frame it goes down.
        /// </summary>
        public void Update()
        {
            HandleInput();
        }

        protected virtual void HandleInput()
        {
            // GetKeyDown is true only on the frame the key goes down, so one press raises one
            // event. F8 wins over F9 when both go down together.
            if (Input.GetKeyDown(KeyCode.F8))
            {
                Events.Raise(new CommandPlayerStepEvent() { Handled = false });
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.F9))
                {
                    Events.Raise(new CommandPlayerPlayEvent() { Handled = false });
                }
            }
        }
    }
}
