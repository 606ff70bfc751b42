/*
 * Shows playback progress as "index/count" in a Text label. The CommandPlayer is taken from the
 * first handled state event whose sender is a CommandPlayer. Ready and Unloaded reset the label to
 * zero, and each handled single-command event updates it. Start raises an unhandled state event
 * naming this controller when no player is known yet.
 */
using UnityEngine;
using BRIREVAN.Events;
using UnityEngine.UI;

namespace BRIREVAN.Commands
{
    public class CommandPlayerProgressController : EventHandler
    {
        #region Public members

        public Text text;

        #endregion

        private CommandPlayer commandPlayer;

        protected override void OnEnable()
        {
            base.OnEnable();

            // The label starts blank until a player state or a played command fills it in.
            text.text = string.Empty;
        }

        protected void Start()
        {
            if (commandPlayer == null)
            {
                // request the current command player state
                Events.Raise(new CommandPlayerStateEvent(this) { Handled = false });
            }
        }

        #region EventHandler implementation

        public override void SubscribeEvents()
        {
            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
            Events.AddListener<CommandPlayerPlaySingleEvent>(OnCommandPlayerPlaySingle);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
            Events.RemoveListener<CommandPlayerPlaySingleEvent>(OnCommandPlayerPlaySingle);
        }

        #endregion

        #region Private methods

        private void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (e.Handled == true)
            {
                // The player is captured once and kept; later state events from other senders do
                // not replace it.
                if (commandPlayer == null && e.Sender != null && typeof(CommandPlayer).IsAssignableFrom(e.Sender.GetType()))
                {
                    commandPlayer = (CommandPlayer)e.Sender;
                }

                if (commandPlayer != null)
                {
                    switch (e.State)
                    {
                        case CommandPlayerState.Ready:
                        case CommandPlayerState.Unloaded:
                            // The first IndexOffset entries are left out of the total; with Count
                            // 12 and IndexOffset 2 the label reads 0/10.
                            DoUpdateProgress(0, commandPlayer.Count - commandPlayer.IndexOffset);
                            break;
                    }
                }
            }
        }

        private void OnCommandPlayerPlaySingle(CommandPlayerPlaySingleEvent e)
        {
            if (e.Handled == true)
            {
                if (commandPlayer != null)
                {
                    // With Index 2 and IndexOffset 2, index is 2 - 2 + 1 = 1, so the label reads
                    // 1/10 for Count 12.
                    int index = commandPlayer.Index - commandPlayer.IndexOffset + 1;
                    int count = commandPlayer.Count - commandPlayer.IndexOffset;                    
                    DoUpdateProgress(index, count);
                }            
            }
        }

        private void DoUpdateProgress(int index, int count)
        {
            if (text != null)
            {
                text.text = string.Format("{0}/{1}", index, count);
            }
            else
            {
                Log.Error(string.Format("CommandPlayerProgressController.DoUpdateProgress() text is not assigned"), gameObject);
            }            
        }

        #endregion
    }
}
