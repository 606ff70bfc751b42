/*
 * Starts the program with ProductCode.Jugo, records every TokenAddEvent and TokenGrabEvent, and
 * opens the first level before each test, so each test begins on L1. Tests click tiles, then read
 * the text of the HudPrompt and check the tokens, the scores, the visited tiles in
 * HighlightedTiles and the MatchRegion. L3 is reached by raising a GamePlayCommandEvent directly.
 */
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Boards;
using BRIREVAN.Events;
using BRIREVAN.Events.Jugo;
using BRIREVAN.Tokens;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Jugo in the BoardJugo scene, started as the example's --product Jugo starts it, on the
    /// campaign's layouts: L1 is 7 8 5 5 on row 0; L3 is a void, pie 18, 2 and 13.
    /// </summary>
    [Collection("Engine")]
    public class JugoTests : ProgramTests
    {
        private readonly List<Event> events = new List<Event>();

        public JugoTests()
        {
            Start(ProductCode.Jugo);
            // The listeners are added before play starts, so events from the first level are
            // caught too.
            EventManager.Instance.AddListener<TokenAddEvent>(e => events.Add(e));
            EventManager.Instance.AddListener<TokenGrabEvent>(e => events.Add(e));
            Run("call StartScreen.OnPlay", "wait 1");
        }

        private static Boards.Board Board => Boards.Board.Instance;

        private static Token At(int x, int y) => Board.TokenAt(new Coordinate(x, y));

        /// <summary>
        /// Reads the TextMeshPro text on the object that holds HudPrompt.
        /// </summary>
        private static string Prompt => UnityEngine.Object.FindObjectOfType<Huds.Jugo.HudPrompt>().GetComponent<TMPro.TMP_Text>().text;

        /// <summary>Plays on until the level is up, when the prompt names who won.</summary>
        private static void UntilLevelUp()
        {
            // Bounded to 100 waits of 0.1 seconds, about ten seconds. It returns quietly if the
            // level never ends, leaving the following assertions to fail.
            for (int i = 0; i < 100 && Game.State != GameState.LevelUp; i++)
            {
                Run("wait 0.1");
            }
        }

        [Fact]
        public void ParticlesAddingUpTo15MakeAPieOnTheSecondTileThatScoresAndBothTilesAreVisited()
        {
            // 7 and 8 add up to 15, so they join into a pie on 1:0 and 0:0 is left empty.
            Run("click 0:0", "click 1:0", "wait 2");

            var made = Assert.Single(events.OfType<TokenAddEvent>());
            Assert.Equal(new[] { 7, 8 }, new[] { made.TokenFrom.Number, made.TokenTo.Number });
            Assert.Null(At(0, 0));
            Assert.Equal((TokenKind.Proto, (int)TokenName.PipLower), (At(1, 0).Kind, At(1, 0).Number));
            Assert.Equal(1500, Game.Campaign.Player.Score);
            // Both tiles of the move count as visited; OrderBy makes the check independent of the
            // order in which the tiles are kept.
            Assert.Equal(new[] { "0:0", "1:0" }, Board.HighlightedTiles.OrderBy(key => key));
            Assert.Equal(new[] { "2:0", "3:0" }, Board.MatchRegion.OrderBy(key => key));
        }

        [Fact]
        public void ARefusedMoveShowsTheTipOfTheRuleItBreaks()
        {
            // 8 onto 5: neither equal nor 15.
            Run("click 1:0", "click 2:0", "wait 0.5");
            Assert.Equal("Particles join when their numbers are equal or add up to 15.", Prompt);

            // After 7 onto 8, the pie refuses a particle.
            Run("click 0:0", "click 1:0", "wait 2", "click 2:0", "click 1:0", "wait 0.5");
            Assert.Equal("A particle joins only a particle, or goes into a void.", Prompt);
            Assert.Single(events.OfType<TokenAddEvent>());
        }

        [Fact]
        public void VisitingEveryTileScoresTheBonusOfThePiesLeftEndsTheLevelAndOpensTheNext()
        {
            // After the pie, the two 5s are equal and join into a particle numbered 6 on 3:0,
            // which visits the last two tiles.
            Run("click 0:0", "click 1:0", "wait 2", "click 2:0", "click 3:0", "wait 0.5");
            Assert.Equal((TokenKind.Particle, 6), (At(3, 0).Kind, At(3, 0).Number));

            UntilLevelUp();
            // 1500 for the pie, 60 for the 6, and the bonus of the pie left.
            Assert.Equal(3060, Game.Campaign.Players.First().Score);
            Assert.Equal("Level over. All tiles visited.", Prompt);

            // Ten seconds later L2 is loaded, the score is back at zero and no tile counts as
            // visited.
            Run("wait 10");
            Assert.Equal("L2", Game.Campaign.Level.Id);
            Assert.Equal(0, Game.Campaign.Players.First().Score);
            Assert.Empty(Board.HighlightedTiles);
        }

        [Fact]
        public void AVoidGrabbingAPieGivesItsPointsAndWhatThePlayerCannotPayToJugoAndTheLastLevelStaysOnTheBoard()
        {
            // Raising the play command with ContentId L3 jumps straight to that level.
            EventManager.Instance.Raise(new Commands.GamePlayCommandEvent() { Handled = false, ContentId = "L3" });
            // On L3, the 2 on 2:0 and the 13 on 3:0 add up to 15 and make a pie worth 1500.
            Run("wait 1", "click 2:0", "click 3:0", "wait 2");
            Assert.Equal(1500, Game.Campaign.Players.First().Score);

            // Moving the void on 0:0 onto the pie on 1:0 makes the void grab it, which ends the
            // level.
            Run("click 0:0", "click 1:0");
            UntilLevelUp();

            Assert.Equal(TokenName.PipHigher, (TokenName)Assert.Single(events.OfType<TokenGrabEvent>()).Token.Number);
            Assert.Equal(TokenKind.Void, At(1, 0).Kind);
            // The last player ends with 151500 + 150000, which the board keeps after the
            // ten-second wait below.
            Assert.Equal(151500 + 150000, Game.Campaign.Players.Last().Score);
            Assert.True(((Players.Jugo.Player)Game.Campaign.Players.First()).PlayerStats.HasFlag(Players.Jugo.PlayerStats.Grab));
            Assert.Equal("Jugo won!", Prompt);

            // L3 is the campaign's last level: the board stays on it with the scores.
            Run("wait 10");
            Assert.Equal(BoardState.LevelingUp, Board.State);
            Assert.Equal("L3", Game.Campaign.Level.Id);
            Assert.Equal(151500 + 150000, Game.Campaign.Players.Last().Score);
        }

        [Fact]
        public void ASacrificeOnAPlayLevelShowsItsTipAndLeavesTheTutorialToTheLearningLevel()
        {
            EventManager.Instance.Raise(new Commands.GamePlayCommandEvent() { Handled = false, ContentId = "L3" });
            // Moving the pie on 1:0 onto the void on 0:0 is the sacrifice on this play level.
            Run("wait 1", "click 1:0", "click 0:0", "wait 1");

            Assert.Equal("A sacrifice costs you 150,000 points.", Prompt);
            // The check passes when the viewed-tips file is missing or does not hold
            // AbandonLearning, so the tip is not recorded as a viewed tutorial tip.
            string viewed = Settings.FilenameFromKey(SettingsKey.ViewedTutorialTips, ".txt");
            Assert.False(System.IO.File.Exists(viewed) && System.IO.File.ReadAllText(viewed).Contains("AbandonLearning"));
        }
    }
}
