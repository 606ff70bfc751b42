/*
 * Shows prompts through a MessageText: tips and commentary sent by display commands, plus
 * localized level-up and game-over messages. Commands are acted on only when marked Handled. A
 * command with no tip or commentary hides the message. For tip lists, the entry at the command's
 * index is shown; further effects run depending on the tip's kind and on the shake and ping
 * actions attached to the tip and to the command. OnGameState is virtual; the Jugo and Zen prompts
 * replace it.
 */
namespace BRIREVAN.Huds
{
    using BRIREVAN.Actions;
    using BRIREVAN.Events;
    using BRIREVAN.Localization;
    using BRIREVAN.Tips;
    using BRIREVAN.UI;
    using System.Linq;
    using UnityEngine;

    [RequireComponent( typeof( MessageText ) )]
    public class HudPrompt : EventHandler
    {
        protected MessageText messageText;
        /// <summary>
        /// Shake effect applied to the message object by its GameObject name.
        /// </summary>
        protected ShakePosition shake = new ShakePosition();

        //
        // Unity Monobehaviour messages
        //

        protected override void OnEnable()
        {
            base.OnEnable();

            messageText = GetComponent<MessageText>();
            // Starts hidden until a command or game state asks for text.
            messageText.Hide();
        }

        //
        // Methods
        //

        public override void SubscribeEvents()
        {
            Events.AddListener<GameStateEvent>( OnGameState );
            Events.AddListener<TipDisplayCommandEvent>( OnTipDisplayCommand );
            Events.AddListener<CommentaryDisplayCommandEvent>( OnCommentaryDisplayCommand );
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameStateEvent>( OnGameState );
            Events.RemoveListener<TipDisplayCommandEvent>( OnTipDisplayCommand );
            Events.RemoveListener<CommentaryDisplayCommandEvent>( OnCommentaryDisplayCommand );
        }

        private void OnCommentaryDisplayCommand( CommentaryDisplayCommandEvent e )
        {
            if( e.Handled )
            {
                // An empty or null commentary hides the prompt instead of animating a blank
                // message.
                if( !string.IsNullOrEmpty( e.Commentary ) )
                {
                    StartCoroutine( messageText.AnimateMessage( e.Commentary ) );
                }
                else
                {
                    messageText.Hide();
                }
            }
        }

        private void OnTipDisplayCommand( TipDisplayCommandEvent e )
        {
            if( e.Handled )
            {
                // A single tip takes precedence over a tip list; with neither, the prompt is
                // hidden.
                if( e.Tip != null )
                {
                    StartCoroutine( messageText.AnimateMessage( e.Tip.Text ) );
                }
                else if( e.Tips != null )
                {
                    // An out-of-range index shows nothing and leaves the current message as it is.
                    if( e.Index < e.Tips.Count )
                    {
                        string message;
                        Tip tip = e.Tips[e.Index];
                        if (tip.Kind == TipKind.Tip)
                        {
                            // Plain tips get a one-based position: index 1 in a list of 5 reads
                            // "text [2/5]". Other kinds show their text alone.
                            message = string.Format("{0} [{1}/{2}]", tip.Text, e.Index + 1, e.Tips.Count);
                        }
                        else
                        {
                            message = tip.Text;
                        }
                        StartCoroutine(messageText.AnimateMessage(message));

                        // Every kind except Tutorial shakes the message object.
                        if (tip.Kind != TipKind.Tutorial)
                        {
                            shake.ByName(messageText.gameObject.name);
                        }

                        if (tip.Shake != null)
                        {
                            // Actions attached to the tip run first, then those attached to the
                            // command; each starts as its own coroutine with a null argument.
                            StartCoroutine(tip.Shake.Execute(null));
                        }

                        if (tip.Ping != null)
                        {
                            StartCoroutine(tip.Ping.Execute(null));
                        }

                        if (e.Shake != null)
                        {
                            StartCoroutine(e.Shake.Execute(null));
                        }

                        if (e.Ping != null)
                        {
                            StartCoroutine(e.Ping.Execute(null));
                        }
                    }
                }
                else
                {
                    messageText.Hide();
                }
            }
        }

        protected virtual void OnGameState( GameStateEvent e )
        {
            switch( e.State )
            {
                case GameState.Ready:
                    messageText.Hide();
                    break;

                case GameState.LevelUp:
                    // Each localized lookup is given the English text to use as a fallback. The
                    // local declared in this case is in scope for the whole switch, so the
                    // GameOver case assigns it without declaring it again.
                    LocalizedText text = LocalizedTextIO.Text( LocalizationKey.LevelUp, "Level up!" );
                    StartCoroutine( messageText.AnimateMessage( text.Text ) );
                    break;

                case GameState.NewLevel:
                    messageText.Hide();
                    break;

                case GameState.GameOver:
                    text = LocalizedTextIO.Text( LocalizationKey.GameOver, "Game over" );
                    StartCoroutine( messageText.AnimateMessage( text.Text ) );
                    break;

                default:
                    break;
            }
        }
    }
}
