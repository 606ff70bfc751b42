/*
 * Adds overlay messages on game-state changes. Two and a half seconds after a level-up it shows
 * the current poem commentary. On the first new level after a completed block of 32 it shows a
 * completion message. The base handler runs after these cases.
 */
using System.Collections;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Campaigns;
using BRIREVAN.Campaigns.Zen;
using BRIREVAN.Localization;

namespace BRIREVAN.Boards.Zen
{
    public class BoardOverlay : Boards.BoardOverlay
    {
        /// <summary>
        /// Set once the completion message has been shown and never cleared, so that message
        /// appears at most once per overlay instance.
        /// </summary>
        bool pathOfStonesComplete;

        protected override void OnGameState(GameStateEvent e)
        {

            switch (e.State)
            {

                case GameState.LevelUp:

                    // delayed commentary
                    StartCoroutine(ShowPoemCommentary());
                    break;

                case GameState.NewLevel:

                    {
                        int number = e.Game.Campaign.Level.Number;

                        // completed group of 32
                        if (number > 1 && (number - 1) % 32 == 0 && !pathOfStonesComplete)
                        {
                            string message = LocalizedTextIO.Text(LocalizationKey.LevelUp, "The path of stones is complete\nand yet continues").Text;
                            Events.Raise(new BoardOverlayMessageEvent()
                            {
                                Message = message
                            });

                            pathOfStonesComplete = true;
                        }

                    }
                    break;

                case GameState.GameOver:

                    // board will fade out & display message
                    // then send overlay close
                    break;
            }

            base.OnGameState(e);
        }

        protected virtual IEnumerator ShowPoemCommentary()
        {

            yield return WaitFor.Seconds(2.5f);

            Events.Raise(new BoardOverlayMessageEvent()
            {
                Message = CampaignPoetry.Instance.Current.commentary
            });

        }

    }

}
