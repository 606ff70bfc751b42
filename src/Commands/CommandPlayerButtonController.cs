/*
 * Drives whether a command player button is interactable, and turns its click handlers into
 * command player request events. Only handled CommandPlayerStateEvents change the button:
 * ToggleSelectable checks the reported state against selectableIf and, for Slower and Faster
 * buttons, checks the sender player's timeScale against the ends of its timeStops. Start raises an
 * unhandled state event naming this button as sender, unless a handled state event has already set
 * configured. OnPause and OnQuit also act on their own, by disabling the button at once or by
 * chaining stop, unload and menu back events.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// High level state of the class. Do NOT track the lower level CommandPlayerState here.
    /// </summary>
    [RequireComponent(typeof(SelectableController))]
    public class CommandPlayerButtonController : EventHandler
    {
        #region Public members

        /// <summary>
        /// Picks which rule ToggleSelectable applies; only Slower and Faster add the timeScale
        /// limit test.
        /// </summary>
        public CommandPlayerButtonKind kind;
        /// <summary>
        /// States in which the button is interactable; any state missing from this list leaves it
        /// disabled.
        /// </summary>
        public List<CommandPlayerState> selectableIf;

        #endregion

        #region Private members

        private SelectableController selectableController;
        /// <summary>
        /// Set after the first handled state event, so Start skips its own state request when an
        /// answer has already come in.
        /// </summary>
        private bool configured;

        #endregion

        protected override void OnEnable()
        {
            base.OnEnable();

            // RequireComponent normally puts a SelectableController on this GameObject; if there
            // is none, the error is logged and the handlers that set Interactable will later fail.
            selectableController = GetComponent<SelectableController>();
            if (selectableController == null)
            {
                Log.Error(string.Format("CommandPlayerButtonController.OnEnable() did not find a selectable controller"));
                return;
            }          
        }

        protected void Start()
        {
            if (configured == false)
            {
                // initialize button state
                Events.Raise(new CommandPlayerStateEvent(this) { Handled = false });
            }
        }

        #region EventHandler implementation

        public override void SubscribeEvents()
        {
            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        #endregion

        public void OnReload()
        {
            Events.Raise(new CommandPlayerReloadEvent() { Handled = false });
        }

        public void OnPlay()
        {
            Events.Raise(new CommandPlayerPlayEvent() { Handled = false });
        }

        public void OnPause()
        {
            // The button disables itself right away rather than waiting for the next handled state
            // event to reach ToggleSelectable.
            selectableController.Interactable = false;
            Events.Raise(new CommandPlayerStopEvent() { Handled = false });
        }

        public void OnSlower()
        {
            Events.Raise(new CommandPlayerPlaybackSpeedEvent() { Handled = false, IncreaseSpeed = false });
        }

        public void OnFaster()
        {
            Events.Raise(new CommandPlayerPlaybackSpeedEvent() { Handled = false, IncreaseSpeed = true });
        }

        public void OnStep()
        {
            Events.Raise(new CommandPlayerStepEvent() { Handled = false });
        }

        public void OnQuit()
        {
            // release any resources the command player is loaded with
            Events.Raise(new CommandPlayerStopEvent() { Handled = false, Force = true });
            // Unload follows the forced stop so that a player still running is halted before its
            // resources are released; the menu back event comes last.
            Events.Raise(new CommandPlayerUnloadEvent() { Handled = false });

            Events.Raise(new MenuBackEvent());
        }

        #region Private methods

        private void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (e.Handled == true)
            {
                ToggleSelectable(e);
            }
        }

        private void ToggleSelectable(CommandPlayerStateEvent e)
        {
            bool on;
            CommandPlayer player = null;

            // IsAssignableFrom also accepts subclasses of CommandPlayer; any other sender, such as
            // a button's own request, leaves player null and skips the timeScale checks.
            if (e.Sender != null && typeof(CommandPlayer).IsAssignableFrom(e.Sender.GetType()))
            {
                player = (CommandPlayer)e.Sender;
            }         

            // timeStops must hold at least one value, since First and Last throw on an empty
            // sequence.
            float first = player != null ? player.timeStops.First() : 0f;
            float last = player != null ? player.timeStops.Last() : 0f;

            switch (kind)
            {
                case CommandPlayerButtonKind.Slower:
                    on = selectableIf.Contains(e.State);
                    // check finite timeScale stops
                    if (player != null)
                    {
                        // With timeStops {0.5, 1, 2} and timeScale 0.5, the test 0.5 > 0.5 fails,
                        // so Slower is disabled at the lowest stop.
                        on = on && player.timeScale > first;
                    }
                    break;

                case CommandPlayerButtonKind.Faster:
                    on = selectableIf.Contains(e.State);
                    // check finite timeScale stops
                    if (player != null)
                    {
                        // With timeStops {0.5, 1, 2}, Faster stays enabled at timeScale 1 and is
                        // disabled once timeScale reaches 2.
                        on = on && player.timeScale < last;
                    }
                    break;

                default:
                    on = selectableIf.Contains(e.State);
                    break;
            }

            selectableController.Interactable = on;
            configured = true;
        }

        #endregion
    }
}
