/*
 * Shows a debug line of game and board state in a UI Text, refreshed every half second when the
 * Stats debug flag is set. Start waits until Game exists and has left the InGame state. It then
 * either starts the UpdateDisplay loop or disables the component. The screen-capture handlers fade
 * the label to transparent before a capture and back to the alpha saved in Start afterwards. The
 * string fields keep the last values read, so while Game.Controller is null the label repeats the
 * previous readings.
 */
using System.Collections;
using BRIREVAN.Events.UI;
using BRIREVAN.Events.UI;
using BRIREVAN.Events;
using UnityEngine.UI;
using BRIREVAN.Boards;
using UnityEngine;
using BRIREVAN.Extensions;
using BRIREVAN.Events;
using BRIREVAN.Boards;

namespace BRIREVAN
{
    public class BoardStats : EventHandler
    {
        // Public
        public Text labelStats;

        // Private
        private float labelAlpha = 1f;
        private string stats = string.Empty;
        private string phase = string.Empty;
        private string boardState = string.Empty;
        private string gameState = string.Empty;
        private string moved = string.Empty;
        private string playerId = string.Empty;
        private string tipId = string.Empty;
        private string swipeAction = string.Empty;
        private string swipeDirection = string.Empty;
        private string levelInfo = string.Empty;

        public BoardStats()
            : base()
        {
        }

        public override void SubscribeEvents()
        {
            // UI
            Events.AddListener<ScreenCaptureBeforeEvent>(OnScreenCaptureBefore);
            Events.AddListener<ScreenCaptureAfterEvent>(OnScreenCaptureAfter);
        }

        public override void UnsubscribeEvents()
        {
            // UI
            Events.RemoveListener<ScreenCaptureBeforeEvent>(OnScreenCaptureBefore);
            Events.RemoveListener<ScreenCaptureAfterEvent>(OnScreenCaptureAfter);
        }

        // Wait tiny bit for demo
        public IEnumerator Start()
        {
            labelStats.text = stats;
            // Saves the label's starting alpha for OnScreenCaptureAfter to restore; a capture that
            // ends before Start runs restores the default of 1.
            labelAlpha = labelStats.color.a;
            while (Game == null)
            {
                yield return null;
            }
            // Display starts only once the game state is something other than InGame.
            while (Game.State == GameState.InGame)
            {
                yield return null;
            }
            if (ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats))
            {
                StartCoroutine(this.UpdateDisplay());
            }
            else
            {
                // Without the Stats flag the label keeps the empty text set above and no refresh
                // loop runs.
                this.enabled = false;
            }
        }

        //
        // UI
        //
        private void OnScreenCaptureBefore(ScreenCaptureBeforeEvent e)
        {
            StartCoroutine(labelStats.FadeTo(0f, 0f));
        }

        private void OnScreenCaptureAfter(ScreenCaptureAfterEvent e)
        {
            StartCoroutine(labelStats.FadeTo(labelAlpha, 0f));
        }

        private IEnumerator UpdateDisplay()
        {
            while (true)
            {
                if (Game.Controller != null)
                {
                    IBoard board = Game.Controller as IBoard;
                    phase = board.Phase.ToString();
                    gameState = Game.State.ToString();
                    boardState = board.State.ToString();
                    moved = board.Moved ? "T" : "F";
                    playerId = Game.Campaign.Player.Id;
                    // Joins campaign id, level id, a literal T and the turn, e.g. campaign A,
                    // level 2, turn 5 gives "A2T5".
                    tipId = string.Format("{0}{1}T{2}", Game.Campaign.Id, Game.Campaign.Level.Id, Game.Campaign.Level.Turn);
                    swipeAction = board.SwipeAction.ToString();
                    // Only the first character of the direction name is kept, e.g. a value named
                    // Left shows as "L".
                    swipeDirection = board.SwipeDirection.ToString()[0].ToString();
                    levelInfo = string.Format("Seed:{0} PrevSeed:{1}", Game.Campaign.Level.Seed, Game.Campaign.Level.PreviousSeed);
                }
                // Negative alignments left-justify fields to fixed widths of 12, 12, 8 and 12, so
                // later columns stay in place as values change length.
                stats = string.Format("G:{0, -12} B:{1, -12} P:{2, -8} SA:{3, -12} SD:{4} Tip:{5} {6} Moved:{7} {8}", gameState, boardState, phase, swipeAction, swipeDirection, tipId, playerId, moved, levelInfo);
                labelStats.text = stats;
                // The loop has no exit condition, so it keeps refreshing for the life of the
                // coroutine.
                yield return WaitFor.Seconds(.5f);
            }
        }
    }
}
