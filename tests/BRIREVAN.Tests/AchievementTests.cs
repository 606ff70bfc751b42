/*
 * Drives the program through Run script steps ("call", "wait", "press") and by invoking buttons by
 * name, raises achievement and board events through EventManager, and reads the result back from
 * the AchievementBadge texts and AchievementManager's handlers. Restart is used between steps to
 * check that earned and reset states are kept across runs.
 */
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Achievements;
using BRIREVAN.Events;
using TMPro;
using UnityEngine.UI;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Zen's local achievements: earned by play, shown as badges and on the Achievements screen,
    /// kept across runs and reset.
    /// </summary>
    [Collection("Engine")]
    public class AchievementTests : ProgramTests
    {
        public AchievementTests()
        {
            Start();
        }

        /// <summary>The descriptions the badges of the open screen (or the HUD's canvas) show.</summary>
        private static IEnumerable<string> Badges()
        {
            // Each badge gives "title: description", the exact form the assertions below match
            // against.
            return UnityEngine.Object.FindObjectsOfType<AchievementBadge>().Select(b => b.title.text + ": " + b.description.text);
        }

        [Fact]
        public void ALevelUpEarnsTheAchievementWhichResetClearsAlsoAfterARestart()
        {
            var earned = new List<string>();
            // Collects the id of every achievement earned, so the test can check which one the
            // swap produced.
            EventManager.Instance.AddListener<AchievementEarnedEvent>(e => earned.Add(e.AchievementHandler.Id));
            ZenBoardTests.Resume(ZenBoardTests.Row, 3, "0:0", "1:0", "2:0");
            Run("call StartScreen.OnPlay", "wait 1");
            Run(ZenBoardTests.SwapAtRow);
            Run("wait 6");

            Assert.Contains("ZenPath", earned);
            Assert.Contains("The Path: You completed a path of stones", Badges());
            Run("press Menu");
            UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == "ButtonAchievements").onClick.Invoke();
            Run("wait 1");
            Assert.Contains("The Path: You completed a path of stones", Badges());
            // The cross-match one is hidden until some progress is made.
            Assert.Contains("Hidden: Keep playing to discover", Badges());

            // After a restart the handler still reads as completed, so the earned state was saved.
            Restart();
            Assert.True(AchievementManager.Instance.achievementHandlers["ZenPath"].Completed);
            Run("call StartScreen.OnPlay", "wait 1", "press Menu");
            UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == "ButtonAchievements").onClick.Invoke();
            Run("wait 1");
            UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == "ButtonReset").onClick.Invoke();

            // After the reset the badge shows the unearned wording ("Complete ...") instead of
            // "You completed ...", and the next restart confirms the cleared state was saved too.
            Assert.Contains("The Path: Complete a path of stones", Badges());
            Restart();
            Assert.False(AchievementManager.Instance.achievementHandlers["ZenPath"].Completed);
        }

        [Fact]
        public void ABadgeEarnedWhileNoCanvasIsThereShowsWithTheNextOne()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            UnityEngine.GameObject canvas = UnityEngine.GameObject.FindWithTag("MainCanvas");
            // With the tag gone, FindWithTag no longer finds the main canvas, so the first badge
            // has nowhere to appear and Badges stays empty.
            canvas.tag = "Untagged";
            EventManager.Instance.Raise(new AchievementEarnedEvent { AchievementHandler = AchievementManager.Instance.achievementHandlers["ZenPath"] });
            Run("wait 6");
            Assert.Empty(Badges());

            canvas.tag = "MainCanvas";
            EventManager.Instance.Raise(new AchievementEarnedEvent { AchievementHandler = AchievementManager.Instance.achievementHandlers["ZenMatches"] });
            Run("wait 6");
            // The event raised was for ZenMatches, yet a "The Path" badge now shows: the badge
            // held back earlier appears once a canvas is found again.
            Assert.Contains(Badges(), b => b.StartsWith("The Path: "));
            Run("wait 5");
            // Five seconds later exactly one of the two badges is still present.
            Assert.Single(Badges());
        }

        [Fact]
        public void MovesThatMatchAddUpToTheMatchAchievement()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            AchievementHandler matches = AchievementManager.Instance.achievementHandlers["ZenMatches"];

            // At most ten moves are tried, and each one must raise the progress above zero while
            // staying below 100 until the achievement is completed.
            for (int i = 0; i < 10 && !matches.Completed; i++)
            {
                Assert.True(matches.PercentCompleted < 100);
                // Plays the first move the board lists, sent as a move command from the first to
                // the second coordinate.
                List<Coordinate> move = Boards.Board.Instance.Moves[0];
                EventManager.Instance.Raise(new Boards.BoardMoveCommandEvent { Handled = false, Board = Boards.Board.Instance, Campaign = Game.Campaign, Player = Game.Campaign.Player, From = move[0], To = move[1] });
                Run("wait 3");
                Assert.True(matches.PercentCompleted > 0);
            }

            Assert.True(matches.Completed);
        }

        [Fact]
        public void WithoutLoginTheManagerStaysOffAndItsScreensStillOpen()
        {
            Game.AutoAuthenticate = false;
            // The setting is saved before the restart so that the restarted program reads it with
            // auto-login off.
            Game.SaveSettings();
            Restart();
            Run("call StartScreen.OnPlay", "wait 1", "press Menu");

            UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == "ButtonAchievements").onClick.Invoke();
            Run("wait 1");
            // All three badges are listed even though the manager is off.
            Assert.Equal(3, Badges().Count());
            Run("press Menu");
            UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == "ButtonSettings").onClick.Invoke();
            Run("wait 1");

            Assert.False(UnityEngine.Object.FindObjectsOfType<Toggle>().First(t => t.name == "CheckboxSocialPlatformLogin").isOn);
            Assert.True(UnityEngine.Object.FindObjectsOfType<Toggle>().First(t => t.name == "CheckboxShowScore").isOn);
            // The manager's object is inactive when there is no login, yet both screens above
            // still opened.
            Assert.False(AchievementManager.Instance.gameObject.activeSelf);
        }
    }
}
