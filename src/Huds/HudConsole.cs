/*
 * Appends a line to a TextMeshPro text for each board hand and board score event, forming a
 * running log. Hands are written by their Id and scores as "Score " followed by the formatted
 * value. Nothing here clears or trims the text, and the game-state handler changes nothing in any
 * state.
 */
namespace BRIREVAN.Huds
{
    using BRIREVAN.Events;
    using Poker = BRIREVAN.Events.Poker;
    using UnityEngine;
    using TMPro;

    [RequireComponent( typeof( TextMeshProUGUI ) )]
    public class HudConsole : EventHandler
    {
        public string scoreFormat = "{0:n0}";

        private TextMeshProUGUI text;

        //
        // Unity Monobehaviour messages
        //

        protected override void OnEnable()
        {
            base.OnEnable();

            // Takes the TextMeshProUGUI that RequireComponent guarantees on the same object.
            text = gameObject.GetComponent<TextMeshProUGUI>();
        }

        //
        // Methods
        //

        public override void SubscribeEvents()
        {
            Events.AddListener<GameStateEvent>( OnGameState );
            Events.AddListener<BoardScoreEvent>( OnBoardScore );
            Events.AddListener<Poker.BoardHandEvent>( OnBoardHand );
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameStateEvent>( OnGameState );
            Events.RemoveListener<BoardScoreEvent>( OnBoardScore );
            Events.RemoveListener<Poker.BoardHandEvent>( OnBoardHand );
        }

        private void OnBoardHand( Poker.BoardHandEvent e )
        {
            string hand = string.Format( "{0}", e.Hand.Id );
            UpdateConsole( hand );
        }

        protected virtual void OnBoardScore( BoardScoreEvent e )
        {
            // Applies scoreFormat, then adds the "Score" prefix; 1500 becomes "Score 1,500" under
            // an English culture.
            string score = string.Format( "Score {0}", string.Format( scoreFormat, e.Score ) );
            UpdateConsole( score );
        }

        protected virtual void OnGameState( GameStateEvent e )
        {
            switch( e.State )
            {
                case GameState.LevelUp:
                    break;

                case GameState.NewLevel:
                    break;

                case GameState.GameOver:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Adds a newline before every message, so the first line follows an empty line when the
        /// text starts out empty.
        /// </summary>
        private void UpdateConsole( string message )
        {
            text.text = text.text + "\n" + message;
        }
    }
}
