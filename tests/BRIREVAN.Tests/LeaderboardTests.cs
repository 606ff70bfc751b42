/*
 * Plays to a level-up from a board prepared by ZenBoardTests.Resume, then checks what the local
 * leaderboard handlers of AchievementManager hold and what the leaderboard screen shows. Scores
 * are read through each handler's description, a LeaderboardSerializer, by board id. Playback is
 * started by raising CommandPlayerLoadEvent with a copy of the file of CommandRecorder, then
 * stepped with the F8 key; the Start screen's idle demo also switches the program into playback
 * mode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIREVAN.Achievements;
using BRIREVAN.Boards;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Leaderboards;
using BRIREVAN.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// The local leaderboards of Zen, the recordings of their scores, the playback of a recording
    /// on the board and the attract demo on the Start screen.
    /// </summary>
    [Collection("Engine")]
    public class LeaderboardTests : ProgramTests
    {
        public LeaderboardTests()
        {
            Start();
        }

        /// <summary>
        /// The scores the board of that id keeps, in rank order.
        /// </summary>
        private static LeaderboardSerializer Board(string id) => AchievementManager.Instance.leaderboardHandlers[id].description;

        /// <summary>The fourth magic square levels up: the score is reported to the level's board.</summary>
        private static void LevelUp()
        {
            ZenBoardTests.Resume(ZenBoardTests.Row, 3, "0:0", "1:0", "2:0");
            Run("call StartScreen.OnPlay", "wait 1");
            Run(ZenBoardTests.SwapAtRow);
            Run("wait 3");
        }

        private static void Click(string button)
        {
            UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == button).onClick.Invoke();
            Run("wait 1");
        }

        [Fact]
        public void ALevelUpReportsTheScoreRankedWithItsRecording()
        {
            LevelUp();

            // One level-up reports one score, ranked first and equal to the player's total.
            ILeaderboardScore score = Assert.Single(Board("Zen").scores);
            Assert.Equal(1, score.Rank);
            Assert.Equal(Game.Campaign.Player.Score, score.Value);
            Assert.True(score.HasRecording);
            // The recording starts with a version line, and its last line is the move that
            // finished the level, the swap from 2:0 to 3:0.
            string[] recording = File.ReadAllLines(score.FilenameRecording);
            Assert.Equal("{\"version\":\"2.0.8\"}", recording[0]);
            Assert.Contains("\"from\":\"2:0\",\"to\":\"3:0\"", recording.Last());

            Run("press Menu");
            Click("ButtonLeaderboards");
            var cell = UnityEngine.Object.FindObjectOfType<LeaderboardCellView>();
            // The cell shows the rank, the local user's name and the score as text.
            Assert.Equal(new[] { "1", "Local Player", score.Value.ToString() }, new[] { cell.textRank.text, cell.textUserId.text, cell.textScore.text });

            // The scores of another board, asked for elsewhere, are not shown under this one.
            string other = AchievementManager.Instance.leaderboardHandlers.Keys.First(id => id != "Zen");
            // Loading another board's scores must leave this view's list at the single score of
            // its own board.
            EventManager.Instance.Raise(new LoadLeaderboardScoresEvent(other, LeaderboardKind.Local) { Handled = false });
            Assert.Single(UnityEngine.Object.FindObjectOfType<LeaderboardViewController>().Scores);
        }

        [Fact]
        public void ABoardKeepsItsTenBestScoresInOrder()
        {
            Run("call StartScreen.OnPlay", "wait 1");

            // Eleven scores in mixed order: the board keeps the ten highest, sorted descending,
            // and drops 100, the lowest.
            foreach (long value in new long[] { 500, 100, 900, 300, 1100, 700, 200, 1000, 400, 800, 600 })
            {
                AchievementManager.Instance.ReportScore(value, "Zen");
            }

            Assert.Equal(new long[] { 1100, 1000, 900, 800, 700, 600, 500, 400, 300, 200 }, Board("Zen").scores.Select(s => s.Value));
            // Ranks run 1 to 10 in the same order. After Restart all ten scores come back, so the
            // board is stored and not only held in memory.
            Assert.Equal(Enumerable.Range(1, 10), Board("Zen").scores.Select(s => s.Rank));
            Restart();
            Assert.Equal(10, Board("Zen").scores.Count);
        }

        [Fact]
        public void ARecordingPlaysBackMoveForMoveOnTheSameBoardAndQuitReloadsTheGame()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            // Serialize(false) snapshots the board before any move and after each move, so
            // playback can be compared step by step.
            var boards = new List<string> { Boards.Board.Instance.Serialize(false) };
            for (int i = 0; i < 3; i++)
            {
                List<Coordinate> move = Boards.Board.Instance.Moves[0];
                // Raising BoardMoveCommandEvent plays the first listed move as input would, so the
                // recorder stores it.
                EventManager.Instance.Raise(new BoardMoveCommandEvent { Handled = false, Board = Boards.Board.Instance, Campaign = Game.Campaign, Player = Game.Campaign.Player, From = move[0], To = move[1] });
                Run("wait 3");
                boards.Add(Boards.Board.Instance.Serialize(false));
            }
            string recording = Path.Combine(folder, "recording.txt");
            File.Copy(CommandRecorder.Filename, recording);

            EventManager.Instance.Raise(new CommandPlayerLoadEvent { Handled = false, Filename = recording });
            Run("wait 2");

            Assert.Equal(ApplicationMode.Playback, ApplicationManager<GameManager>.Mode);
            Assert.Equal(ScreenId.Playback, Example.Commands.OpenScreen.id);
            Assert.Equal(boards[0], Boards.Board.Instance.Serialize(false));
            for (int i = 1; i < boards.Count; i++)
            {
                // Each F8 steps one move; afterwards the board must match the snapshot taken after
                // that move, and the progress reads i/3.
                Run("key F8", "wait 4");
                Assert.Equal(boards[i], Boards.Board.Instance.Serialize(false));
                Assert.Equal(i + "/3", UnityEngine.Object.FindObjectOfType<CommandPlayerProgressController>().text.text);
            }

            // Quitting playback returns to normal mode on the board as it was after the three
            // moves, at turn 4 (1 plus three moves).
            Click("ButtonQuit");

            Assert.Equal(ApplicationMode.Normal, ApplicationManager<GameManager>.Mode);
            Assert.Equal(boards.Last(), Boards.Board.Instance.Serialize(false));
            Assert.Equal(4, Game.Campaign.Level.Turn);
        }

        [Fact]
        public void IdleOnTheStartScreenTheDemoReplaysARecordedScoreUntilAKeyIsPressed()
        {
            LevelUp();
            Run("press Menu");
            Click("ButtonStart");

            // 185 seconds idle on the Start screen is enough for the demo to start replaying the
            // recorded score.
            Run("wait 185");

            Assert.Equal(ApplicationMode.Playback, ApplicationManager<GameManager>.Mode);
            Assert.NotNull(Boards.Board.Instance);
            // A key press ends the demo, back on the Start screen in normal mode with no board.
            Run("press Action1", "wait 1");
            Assert.Equal(ScreenId.Start, Example.Commands.OpenScreen.id);
            Assert.Equal(ApplicationMode.Normal, ApplicationManager<GameManager>.Mode);
            Assert.Null(Boards.Board.Instance);
        }
    }
}
