using UnityEngine;
using BRIREVAN.Events;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Toggle the visibility of a container for game-objects to be show when the Command Player
    /// is enabled or not.
    /// 
    /// Attach to a command player button, it listens for its own events and therefore no external wiring is required.
    /// 
    /// Usage:
    /// There are two scenarios:
    ///     1. Hide the GameObject when a command player is LOADED
    ///     2. Hide the GameObject when the command player is NOT LOADED
    /// 
    /// For example, the command player progress indicator and buttons like Play and Stop are all visible only when a command player is loaded.
    /// Be default the player is NOT LOADED and therefore we want to hide these game-objects. 
    /// 
    /// Therefore: 
    /// 
    ///     1. Add this script to the Game-Object you wish to Hide when the command player is not loaded
    ///     2. Set the gameObject to be the container that you wish to show and hide
    ///     3. Set visibleWithCommandPlayer to true
    /// 
    /// </summary>
    public class CommandPlayerVisibility : EventHandler
    {
        #region Public members

        public GameObject container;

        #endregion

        #region Internal members

        protected bool commandPlayerVisible;
        public bool visibleWithCommandPlayer = true;

        #endregion

        private bool initialized;

        #region EventSystem Implementation

        /// <summary>
        /// The current visibility state of the Command Player per BRIREVAN.Events.CommandPlayerStateEvent events.
        /// </summary>
        public bool CommandPlayerVisible { get { return GetCommandPlayerVisible(); } set { SetCommandPlayerVisible(value); } }

        #endregion

        protected override void OnEnable()
        {
            base.OnEnable();
            // Each enable starts hidden, or shown when visibleWithCommandPlayer is false, until a
            // state reply says otherwise.
            CommandPlayerVisible = false;
        }      

        public void Start()
        {
            if (initialized == false)
            {
                // initialize button state
                Events.Raise(new CommandPlayerStateEvent(this) { Handled = false });
            }
        }  

        public override void SubscribeEvents()
        {
            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }     

        #region Private methods

        private void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (e.Handled == true)
            {
                initialized = true;

                // Only Disabled, Unloaded, Loaded and Ready change visibility. Playing, Paused and
                // other states keep the last value.
                switch (e.State)
                {
                    case CommandPlayerState.Disabled:
                    case CommandPlayerState.Unloaded:
                        CommandPlayerVisible = false;
                        break;

                    case CommandPlayerState.Loaded:
                    case CommandPlayerState.Ready:
                        CommandPlayerVisible = true;
                        break;
                }
            }
        }

        protected virtual bool GetCommandPlayerVisible()
        {
            return commandPlayerVisible;
        }

        protected virtual void SetCommandPlayerVisible(bool value)
        {
            // Without a container, the state is not stored either, so CommandPlayerVisible stays
            // at its previous value.
            if (container == null)
            {
                return;
            }

            commandPlayerVisible = value;

            bool setActive = false;
            if (visibleWithCommandPlayer == true)
            {
                setActive = commandPlayerVisible;
            }
            else
            {
                // With visibleWithCommandPlayer false the container shows only while no command
                // player is loaded.
                setActive = !commandPlayerVisible;
            }


            // SetActive is only called when the value really changes.
            if (container.activeSelf != setActive)
            {
                container.SetActive(setActive);
            }
        }

        #endregion
    }
}
