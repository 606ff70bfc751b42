/*
 * Each test starts the program through the base class's Start, then steers it with Run script
 * lines ('call', 'wait', 'press', 'click', 'key') and asserts on scene objects and on the log
 * lines captured by the constructor. Many checks read what the program logs, such as 'sound <name>
 * <volume>', 'analytics <url>' and 'OpenURL: <url>', rather than visible results. The helpers find
 * UI objects by GameObject name, so renaming a scene object breaks these tests.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BRIREVAN.Boards;
using BRIREVAN.UI;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// What Zen offers around the board: hints and tips, sound, share, analytics, the log file,
    /// the debug toggle, background animations, the autoplayer and play with the mouse.
    /// </summary>
    [Collection("Engine")]
    public class HelperTests : ProgramTests
    {
        /// <summary>What the program logged, one entry a line.</summary>
        private readonly List<string> log = new List<string>();

        /// <summary>
        /// Start runs before the log hook is attached, so messages logged while starting up are not
        /// captured; each test instance gets its own list.
        /// </summary>
        public HelperTests()
        {
            Start();
            Application.logMessageReceived += (message, stack, type) => log.Add(message);
        }

        /// <summary>
        /// First throws when no MessageText has that name, which fails the test at once rather than
        /// returning null.
        /// </summary>
        private static string Text(string name) => Object.FindObjectsOfType<MessageText>().First(t => t.name == name).Message;

        /// <summary>
        /// Invokes the button's onClick directly, without going through input, then waits a second
        /// for whatever it opens to settle.
        /// </summary>
        private static void Click(string button)
        {
            Object.FindObjectsOfType<Button>().First(b => b.name == button).onClick.Invoke();
            Run("wait 1");
        }

        [Fact]
        public void TheHintButtonShowsTheLevelsTipsThenPulsesAStoneOfAMove()
        {
            // The level's first of three tips shows after the short wait, and each hint press
            // steps to the next tip, so two presses reach [3/3].
            Run("call StartScreen.OnPlay", "wait 0.5");
            Assert.Equal("Swap two neighbouring stones to line up three of a kind. [1/3]", Text("Prompt"));
            Run("call BoardScene.OnHintButton", "call BoardScene.OnHintButton");
            Assert.EndsWith("[3/3]", Text("Prompt"));

            // The stone of the first listed move is captured before the hint, so its scale can be
            // checked once the hint pulses it.
            Tokens.Token stone = Boards.Board.Instance.TokenAt(Boards.Board.Instance.Moves[0].First());
            ReInput.Press("Action4");
            Host.RunFrames(3);
            // The key presses the button as a pointer would, which shows its hint for a moment.
            Assert.Equal("Show a move", Text("HintLine"));
            Host.RunFrames(20);
            // A scale above 1.05 means the pulse is running; five seconds later it must be back at
            // exactly one, with the hint line cleared.
            Assert.True(stone.transform.localScale.x > 1.05f);
            Run("wait 5");
            Assert.Equal(Vector3.one, stone.transform.localScale);
            Assert.Equal("", Text("HintLine"));
        }

        [Fact]
        public void WithTipsOffNoTipShowsAndTheHintPulsesAtOnce()
        {
            // With tips off there are no tips to step through, so the very first hint press pulses
            // a stone.
            Game.ShowTips = false;
            Run("call StartScreen.OnPlay", "wait 0.5");
            Assert.Equal("", Text("Prompt"));
            Tokens.Token stone = Boards.Board.Instance.TokenAt(Boards.Board.Instance.Moves[0].First());

            Run("call BoardScene.OnHintButton");

            Assert.Equal("", Text("Prompt"));
            Assert.True(stone.transform.localScale.x > 1.05f);
        }

        [Fact]
        public void BoardEventsPlayTheirSoundsAtTheSfxVolume()
        {
            // The prepared row from ZenBoardTests makes the SwapAtRow move complete a match, a
            // magic square and a level-up, so all three sounds are logged.
            ZenBoardTests.Resume(ZenBoardTests.Row, 3, "0:0", "1:0", "2:0");
            Run("call StartScreen.OnPlay", "wait 1");
            Run(ZenBoardTests.SwapAtRow);
            Run("wait 3");

            Assert.Contains("sound match 1.00", log);
            Assert.Contains("sound magic-square 1.00", log);
            Assert.Contains("sound level-up 1.00", log);

            // After muting, every logged sound must read 0.00. token-touch is excluded from the
            // Contains check, so a touch alone cannot pass it and the swap or its refusal must
            // itself sound.
            Game.AudioManager.SfxVolume = 0;
            // 0:0 and 1:0 of the new layout: a swap that is refused (or a match) sounds, silently.
            log.Clear();
            Run("press Action1", "press Right", "press Action1", "wait 1");
            Assert.Contains(log, line => line.StartsWith("sound ") && line != "sound token-touch 0.00" && line.EndsWith(" 0.00"));
            Assert.DoesNotContain(log, line => line.StartsWith("sound ") && !line.EndsWith(" 0.00"));
        }

        [Fact]
        public void ShareWritesTheCaptureAndOpensTheShareUrl()
        {
            Run("call StartScreen.OnPlay", "wait 1");

            Click("ButtonShare");

            // Only the first four bytes of the capture are compared, against the PNG file
            // signature.
            byte[] png = File.ReadAllBytes(Game.CaptureFilename);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            Assert.Contains("OpenURL: http://twitter.com/intent/tweet?text=I+love+Zen.+Find+out+why+at+http%3A%2F%2Fstudio.example%2Fzen%2F&lang=EN", log);
        }

        [Fact]
        public void AnalyticsHitsStopWhenStatsAreTurnedOffAlsoAfterARestart()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            // Starting level 1 logs a screenview hit named after the level and a NewLevel event
            // carrying the seed.
            Assert.Contains(log, line => line.StartsWith("analytics ") && line.EndsWith("&t=screenview&an=Zen&cd=L1%3A%20The%20Path%20of%20Stones"));
            Assert.Contains(log, line => line.StartsWith("analytics ") && line.Contains("&ec=NewLevel&ea=Seed&el=1F2E3"));

            Run("press Menu");
            Click("ButtonSettings");
            // Setting isOn on a Unity Toggle fires its onValueChanged listeners, as a click would.
            Object.FindObjectsOfType<Toggle>().First(t => t.name == "CheckboxAllowAnonymousUsageStats").isOn = false;
            // The log is cleared here so that only lines logged after the opt-out are checked.
            log.Clear();
            Run("press Menu", "press Menu", "call StartScreen.OnPlay", "wait 1");
            Assert.DoesNotContain(log, line => line.StartsWith("analytics "));

            // The opt-out must still hold after Restart, so it has to be kept in the settings and
            // not only in memory.
            Restart();
            Run("call StartScreen.OnPlay", "wait 1", "press Menu");
            Assert.DoesNotContain(log, line => line.StartsWith("analytics "));
        }

        [Fact]
        public void LogToFileLeavesTheProgramsLogInTheSettingsFolder()
        {
            // Logging to a file is chosen by a command-line switch, so the example program runs as
            // a separate dotnet process; it gets this test's settings folder, where the log file
            // is then read.
            var start = new ProcessStartInfo("dotnet", $"\"{typeof(Example.Program).Assembly.Location}\" --settings-folder \"{folder}\" --logtofile")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process program = Process.Start(start))
            {
                program.StandardInput.WriteLine("call StartScreen.OnPlay");
                program.StandardInput.WriteLine("wait 1");
                program.StandardInput.WriteLine("quit");
                // Output is read to the end before waiting, so a full stdout pipe cannot block the
                // child. The 60-second limit fails the test if quit does not end it.
                program.StandardOutput.ReadToEnd();
                Assert.True(program.WaitForExit(60000));
            }

            string[] lines = File.ReadAllLines(Path.Combine(folder, "logger.txt"));
            // The first log line marks the logger's start; a later line must hold the level 1
            // screenview hit.
            Assert.EndsWith("Logger logfile initialized", lines[0]);
            Assert.Contains(lines, line => line.Contains("analytics ") && line.Contains("cd=L1"));
        }

        [Fact]
        public void FiveTimesAction4ShowsTheStatsLineAndFiveMoreHideIt()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            DebugStats stats = Object.FindObjectOfType<DebugToggleController>().stats;

            // Five Action4 presses in a row switch debug mode on and show the stats line; the same
            // five again switch both off.
            Run("press Action4", "press Action4", "press Action4", "press Action4", "press Action4", "wait 1");
            Assert.True(stats.isActiveAndEnabled);
            Assert.StartsWith("FPS:", stats.labelStats.text);
            Assert.True(Game.DebugMode);

            Run("press Action4", "press Action4", "press Action4", "press Action4", "press Action4");
            Assert.False(stats.gameObject.activeSelf);
            Assert.False(Game.DebugMode);
        }

        [Fact]
        public void TheBackgroundAnimationPlaysWithTheSettingOnAndStopsWithItOff()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            BackgroundAnimation animation = Game.GetComponentInChildren<BackgroundAnimation>();
            Assert.NotNull(animation);

            // Turning the setting off and then on means the setter sees a change, whatever the
            // saved value was.
            Game.ShowBackgroundAnimations = false;
            Game.ShowBackgroundAnimations = true;
            Assert.True(animation.IsRunning);
            Game.ShowBackgroundAnimations = false;
            Assert.False(animation.IsRunning);
        }

        [Fact]
        public void TheAutoplayerPlaysByItselfAndLogsEachGame()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            BoardAutoplayer autoplayer = Object.FindObjectOfType<BoardAutoplayer>();
            // MaxTurns and SingleShot limit the autoplayer to one short game, so it stops well
            // within the 600 one-second waits below.
            autoplayer.MaxTurns = 3;
            autoplayer.SingleShot = true;

            Run("call BoardAutoplayer.Play");
            for (int second = 0; second < 600 && autoplayer.IsRunning; second++)
            {
                Run("wait 1");
            }

            Assert.False(autoplayer.IsRunning);
            // The game may stop at three turns or level up first, so either outcome passes.
            Assert.True(Game.Campaign.Level.Turn >= 3 || Game.Campaign.Level.Number > 1);
            // One game writes exactly one row: three decimal fields, a hexadecimal field and a
            // word.
            string row = Assert.Single(File.ReadAllLines(Path.Combine(folder, "autoplay.csv")));
            Assert.Matches(@"^\d+,\d+,\d+,[0-9A-F]+,\w+$", row);
        }

        [Fact]
        public void TwoClicksOnNeighbouringStonesPlayTheirSwap()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            List<Coordinate> move = Boards.Board.Instance.Moves[0];

            // Coordinates print as x:y, the form the click command takes. Clicking both stones of
            // a listed move swaps them, so the turn goes from 1 to 2.
            Run("click " + move[0], "click " + move[1], "wait 3");

            Assert.Equal(2, Game.Campaign.Level.Turn);
            Assert.Contains("sound match 1.00", log);
        }
    }
}
