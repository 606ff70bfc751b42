/*
 * Turns checkpoint save requests into calls to Game.Save, held back until the board is idle.
 * Unhandled CheckpointSaveEvents go into an outbox that holds at most the latest request, and only
 * while Listening. Listening is true when the command player is disabled or unloaded. A coroutine
 * started by Initialize polls the outbox and saves when IsIdle, which board states and
 * game-controller destroy keep up to date.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Boards;


namespace BRIREVAN.Checkpoint
{
    public class CheckpointManager : EventHandler
    {
        private static CheckpointManager instance;
        protected List<CheckpointSaveEvent> outbox = new List<CheckpointSaveEvent>();


        public CheckpointManager()
        {
        }

        /// <summary>
        /// True in the LevelingUp, LevelUpDone, GameOver and Ready board states and after the game
        /// controller is destroyed; false in any other board state.
        /// </summary>
        public bool IsIdle { get; set; }

        public bool Listening { get; set; }

        public static CheckpointManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (CheckpointManager)FindObjectOfType(typeof(CheckpointManager));
                }

                return instance;
            }
        }

        public List<CheckpointSaveEvent> Outbox
        {
            get
            {
                return outbox;
            }
        }

        public virtual void Initialize()
        {
            IsIdle = true;
            Listening = true;
            StartCoroutine(HandleOutbox());
       }

        protected override void OnEnable()
        {
            base.OnEnable();
            Initialize();
        }

        protected virtual void OnDestroy()
        {
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
            Events.AddListener<BoardStateEvent>(OnBoardState);

            Events.AddListener<CheckpointSaveEvent>(OnCheckpoint);

            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
            Events.RemoveListener<BoardStateEvent>(OnBoardState);
            Events.RemoveListener<CheckpointSaveEvent>(OnCheckpoint);

            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        private void OnCheckpoint(CheckpointSaveEvent e)
        {
            // Events already marked handled are not queued.
            if (e.Handled == false)
            {
                QueueEvent(e);
            }
        }


        /// <summary>
        /// Only handled state events count. Any state other than Disabled or Unloaded stops new
        /// saves from being queued.
        /// </summary>
        void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (e.Handled == true)
            {
                switch(e.State)
                {
                    case CommandPlayerState.Disabled:
                    case CommandPlayerState.Unloaded:
                        Listening = true;
                        break;
                    default:
                        Listening = false;
                        break;
                }
            }
        }

        protected virtual void OnBoardState(BoardStateEvent e)
        {
            switch (e.State)
            {
                case BoardState.LevelingUp:
                case BoardState.LevelUpDone:
                case BoardState.GameOver:
                case BoardState.Ready:
                    IsIdle = true;
                    break;

                default:
                    IsIdle = false;
                    break;
            }
        }

        public void OnGameControllerDestroy(GameControllerDestroyEvent e)
        {
            IsIdle = true;
        }

        protected virtual IEnumerator HandleOutbox()
        {
            while (true)
            {
                if (outbox != null && outbox.Count > 0)
                {
                    // Timing example: a request queued just before this check is saved 0.1 s later
                    // if the board is idle. Otherwise it stays queued and is retried about every
                    // 0.6 s.
                    yield return WaitFor.Seconds(0.1f);
                    if (IsIdle == true)
                    {
                        DequeueOutbox();
                    }
                }
                yield return WaitFor.Seconds(0.5f);
            }
        }

        protected virtual void DequeueOutbox()
        {
            if (outbox != null)
            {
                if (outbox.Count > 0)
                {
                    CheckpointSaveEvent e = outbox[0];
                    outbox.RemoveAt(0);

                    HandleEvent(e);
                }
            }
        }

        /// <summary>
        /// Clearing happens before the Listening check, so a request that arrives while not
        /// listening still drops a pending one and leaves the outbox empty.
        /// </summary>
        public virtual void QueueEvent(CheckpointSaveEvent e)
        {
            if (outbox.Count > 0)
            {
                // only save last checkpoint, delete old ones
                outbox.Clear();
            }
            if (Listening == true)
            {
                outbox.Add(e);
            }
        }

        /// <summary>
        /// The event's contents are not used; every request leads to the same Game.Save call.
        /// </summary>
        protected void HandleEvent(CheckpointSaveEvent e)
        {
            Game.Save();
        }

    }
}
