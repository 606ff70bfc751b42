/*
 * Replaces the base prompt's game-state messages for Jugo. At level end it compares the first and
 * last campaign players' scores and shows a level-over message when the first is strictly ahead,
 * otherwise a Jugo-won message. At a new level it animates an empty message instead of hiding. The
 * other state cases match the base prompt, and tip and commentary handling is inherited.
 */
namespace BRIREVAN.Huds.Jugo
{
    using BRIREVAN.Events;
    using BRIREVAN.Localization;
    using BRIREVAN.UI;
    using System.Linq;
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
                    messageText.Hide();
                    break;

                case GameState.LevelUp:
                    LocalizedText text;
                    // A tie goes to the else branch and shows the Jugo-won text.
                    if (e.Game.Campaign.Players.First().Score > e.Game.Campaign.Players.Last().Score)
                    {
                        // This branch reuses the LevelUp localization key with its own fallback
                        // text; the other branch has its own key.
                        text = LocalizedTextIO.Text(LocalizationKey.LevelUp, "Level over. All tiles visited.");
                        StartCoroutine(messageText.AnimateMessage(text.Text));
                    }
                    else
                    {
                        text = LocalizedTextIO.Text(LocalizationKey.LevelUpJugo, "Jugo won!");
                        StartCoroutine(messageText.AnimateMessage(text.Text));
                    }
                    break;

                case GameState.NewLevel:
                    // Animates an empty string rather than calling Hide, unlike the base prompt.
                    StartCoroutine( messageText.AnimateMessage( string.Empty ) );
                    break;

                case GameState.GameOver:
                    text = LocalizedTextIO.Text( LocalizationKey.GameOver, "No moves. All your points are belong to Jugo!");
                    StartCoroutine( messageText.AnimateMessage( text.Text ) );
                    break;

                default:
                    break;
            }
        }
    }
}
