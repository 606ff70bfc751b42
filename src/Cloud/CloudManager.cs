/*
 * Abstract base for cloud sync; subclasses supply how a message is sent and how a key is
 * requested. Messages wait in an outbox that keeps at most one message per CloudKey. HandleOutbox
 * sends the oldest message while IsIdle, which is true only in the board Ready state or after the
 * game controller is destroyed. Requests by enum key are skipped while Disabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Boards;

namespace BRIREVAN.Cloud
{
    public abstract class CloudManager : EventHandler
    {
        protected abstract void SendMessage(CloudEvent e);
        public abstract void RequestKey(string key);
        private static CloudManager instance;
        protected List<CloudEvent> outbox = new List<CloudEvent>();


        protected CloudManager()
        {
        }

        public bool IsIdle { get; set; }

        public bool Disabled { get; set; }

        public static CloudManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (CloudManager)FindObjectOfType(typeof(CloudManager));
                    // The first successful lookup also clears Disabled.
                    instance.Disabled = false;
               }

                return instance;
            }
        }

        public List<CloudEvent> Outbox
        {
            get
            {
                return outbox;
            }
        }

        public virtual void Initialize()
        {
            IsIdle = true;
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
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
            Events.RemoveListener<BoardStateEvent>(OnBoardState);
        }

        protected virtual void OnBoardState(BoardStateEvent e)
        {
            switch (e.State)
            {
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

        /// <summary>
        /// Each pass waits 0.5 s, plus 0.5 s more before a send, so with an idle board about one
        /// message leaves per second.
        /// </summary>
        protected virtual IEnumerator HandleOutbox()
        {
            while (true)
            {
                if (outbox != null && outbox.Count > 0)
                {
                    yield return WaitFor.Seconds(0.5f);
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
                    CloudEvent e = outbox[0];
                    outbox.RemoveAt(0);

                    SendMessage(e);
                }
            }
        }

        /// <summary>
        /// Example: an outbox of poetry message A and other message B, followed by poetry message
        /// C, becomes B, C, so the replacement moves to the back.
        /// </summary>
        public virtual void QueueMessage(CloudEvent e)
        {
            
            if (outbox.Count > 0)
            {
                // delete any outbox messages with the same cloud key
                List<CloudEvent> ce = outbox.Where(ev => ev.CloudKey == e.CloudKey).ToList();
                foreach(CloudEvent c in ce)
                {
                    outbox.Remove(c);
                }
            }
            outbox.Add(e);
        }

        /// <summary>
        /// Sends the enum name as the key, so CloudKey.CampaignPoetry becomes "CampaignPoetry".
        /// </summary>
        public virtual void RequestKey(CloudKey cloudKey)
        {
            if (Disabled == false)
            {
                RequestKey(cloudKey.ToString());
            }
        }
    }
}
