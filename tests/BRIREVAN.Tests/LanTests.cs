using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using BRIREVAN.Campaigns;
using BRIREVAN.Events;
using BRIREVAN.Network;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Poker over the LAN: this test hosts the game as example/ runs it, and a second example
    /// program on this machine, with its own settings folder, joins it over the loopback.
    /// </summary>
    [Collection("Engine")]
    public class LanTests : ProgramTests
    {
        private readonly string joinerFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly List<string> joinerOutput = new List<string>();
        private Process joiner;
        private int moveStarts;

        public LanTests()
        {
            Start(ProductCode.Poker);
            EventManager.Instance.AddListener<NetworkMoveStartEvent>(e => moveStarts++);
        }

        public override void Dispose()
        {
            if (joiner != null && !joiner.HasExited)
            {
                joiner.Kill();
            }
            joiner?.WaitForExit();
            base.Dispose();
            if (Directory.Exists(joinerFolder))
            {
                Directory.Delete(joinerFolder, true);
            }
        }

        private static CampaignNetworkHandler Handler => UnityEngine.Object.FindObjectOfType<CampaignNetworkHandler>();

        /// <summary>The joiner carries out the lines, then shows; returns what it showed.</summary>
        private string[] Joiner(params string[] lines)
        {
            if (joiner == null)
            {
                Directory.CreateDirectory(joinerFolder);
                var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
                foreach (string argument in new[] { typeof(Example.Program).Assembly.Location, "--settings-folder", joinerFolder, "--product", "Poker" })
                {
                    info.ArgumentList.Add(argument);
                }
                joiner = Process.Start(info);
                joiner.OutputDataReceived += (sender, e) => { lock (joinerOutput) { joinerOutput.Add(e.Data ?? "?? end"); } };
                joiner.BeginOutputReadLine();
            }
            int from;
            lock (joinerOutput)
            {
                from = joinerOutput.Count;
            }
            foreach (string line in lines.Concat(new[] { "show", "end" }))
            {
                joiner.StandardInput.WriteLine(line);
            }
            Until(() => { lock (joinerOutput) { return joinerOutput.Skip(from).Any(line => line.StartsWith("?? ")); } }, pump: false);
            lock (joinerOutput)
            {
                return joinerOutput.Skip(from).ToArray();
            }
        }

        /// <summary>This side shows.</summary>
        private static string[] Show()
        {
            TextWriter console = System.Console.Out;
            var shown = new StringWriter();
            System.Console.SetOut(shown);
            Example.Commands.Show();
            System.Console.SetOut(console);
            return shown.ToString().Split('\n');
        }

        /// <summary>The players (scores, hole cards, whose turn) and the cards on the board, without the cursor.</summary>
        private static string[] Table(string[] shown)
        {
            return shown.Where(line => line.StartsWith("players:") || (line.Length > 1 && char.IsDigit(line[0]) && line[1] == ' '))
                .Select(line => line.Replace('[', ' ').Replace(']', ' ').TrimEnd()).ToArray();
        }

        /// <summary>Runs this side's frames (or only waits) until the condition holds.</summary>
        private static void Until(Func<bool> condition, bool pump = true)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(60), "timed out");
                if (pump)
                {
                    Run("wait 0.2");
                }
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void MovesOnEitherSideAppearOnTheOtherAndClosingOneTellsTheOther()
        {
            Run("call StartScreen.OnPlay", "call GameManager.SelectCampaign C3", "call LANConfigScreen.OnCreateNew");
            Joiner("call StartScreen.OnPlay", "call GameManager.SelectCampaign C3", "set InputHost localhost", "call LANConfigScreen.OnConnect", "wait 1");
            // Both are in: the host starts the game and hands it to the joiner; when both are
            // ready, the first move starts.
            Until(() => Handler.State == NetworkParticipantState.Syncing);
            Joiner("wait 3");
            Until(() => moveStarts == 1);
            Assert.Equal("C3", Game.Campaign.Id);
            Assert.Equal(Table(Show()), Table(Joiner("wait 1")));

            // P1 claims up column 2 here, P2 claims row 2 from the right there; P2's third card
            // makes a run of four, a hand for P2, which clears and refills.
            foreach (int column in new[] { 5, 4, 3 })
            {
                Run("press Up", "press Left", "press Action1", "press Right", "press Action1", "wait 2");
                Assert.Equal("P1", Boards.Board.Instance.TokenAt(Boards.Board.Instance.Cursor.Coordinate).Owner);
                Joiner("wait 2");
                Until(() => moveStarts == 2 + (5 - column) * 2);
                string[] joined = Table(Joiner("wait 1"));
                Assert.Equal(Table(Show()), joined);
                Assert.EndsWith("turn of P2", joined[0]);

                Joiner("click " + column + ":1", "click " + column + ":2", "wait 3");
                Until(() => moveStarts == 3 + (5 - column) * 2);
                Assert.Equal("P1", Game.Campaign.Player.Id);
                Assert.Equal(Table(Show()), Table(Joiner("wait 1")));
            }
            Assert.Equal(new[] { "P2" }, Game.Campaign.Players.Where(p => p.Score > 0).Select(p => p.Id));

            joiner.StandardInput.WriteLine("quit");
            joiner.WaitForExit();
            Until(() => NetworkManager.Instance.NetworkController.Participants.Count == 1);
            Assert.Equal(NetworkParticipantState.Waiting, Handler.State);
        }
    }
}
