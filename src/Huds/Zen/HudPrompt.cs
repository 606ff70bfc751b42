/*
 * Replaces the base prompt's game-state handling for Zen. At Ready and NewLevel it blanks the
 * message text instead of hiding it, and it shows nothing at LevelUp or GameOver. Tip and
 * commentary handling is inherited unchanged.
 */
namespace BRIREVAN.Huds.Zen
{
    using BRIREVAN.Events;
    using BRIREVAN.Localization;
    using BRIREVAN.UI;
    using UnityEngine;

    [RequireComponent( typeof( MessageText ) )]
    public class HudPrompt : Huds.HudPrompt
    {
        //
        // Methods
        //

        protected override void OnGameState( GameStateEvent e )
        {
            switch( e.State )
            {
                case GameState.Ready:
                    messageText.Message = string.Empty;
                    break;

                case GameState.LevelUp:
                    break;

                case GameState.NewLevel:
                    messageText.Message = string.Empty;
                    break;

                case GameState.GameOver:
                    break;

                default:
                    break;
            }
        }
    }
}
