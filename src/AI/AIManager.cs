using System.Collections;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Players;

namespace BRIREVAN.AI {
	/// <summary>
	/// Base for computer opponents: listens for turn starts and runs a Think coroutine only when
	/// the current campaign player is an AI and no think is already running.
	/// </summary>
	public abstract class AIManager : EventHandler {
        #region Fields
        private IPlayer player;
        protected bool thinking = false;
        #endregion

        #region Constructors
        protected AIManager() : base() { }
        #endregion

        #region Properties
        public IPlayer Player {
            get { return GetPlayer(); }
            set { SetPlayer(value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Implementations set thinking to true while working and back to false when done, since
        /// that flag is the only guard against starting a second Think on the same turn.
        /// </summary>
        protected abstract IEnumerator Think(MoveStartEvent e, IPlayer player);


        #region EventHandler
        public override void SubscribeEvents() {
            this.Events.AddListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
            this.Events.AddListener<MoveStartEvent>(OnBoardTurnStart);
        }

        public override void UnsubscribeEvents() {
            // Stopping first ensures no coroutine keeps acting on a board after this handler stops
            // listening.
            Stop();

            this.Events.RemoveListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
            this.Events.RemoveListener<MoveStartEvent>(OnBoardTurnStart);
        }
        #endregion

        #region EventManager
        private void OnBoardTurnStart(MoveStartEvent e) {
            // A turn start that arrives while a think is still running is dropped, not queued.
            if(thinking == false && e.Campaign.Player.Kind == PlayerKind.AI) {
                StartCoroutine(Think(e, e.Campaign.Player));
            }
        }

        protected void OnGameControllerDestroy(GameControllerDestroyEvent e) {
            Stop();
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Clears the flag as well as the coroutines, so the next turn start can begin a fresh
        /// Think.
        /// </summary>
        protected void Stop() {
            thinking = false;
            StopAllCoroutines();
        }
        protected virtual IPlayer GetPlayer() { return player; }
        protected virtual void SetPlayer(IPlayer value) {
            if(player != value) {
                player = value;
            }
        }

        public override string ToString() {
            return string.Format("{0}, Player {1}", base.ToString(), Player);
        }
        #endregion
        #endregion
    }
}
