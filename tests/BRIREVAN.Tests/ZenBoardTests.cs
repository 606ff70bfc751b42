/*
 * Plays the Zen board end to end through the example's command runner, with typed input and frame
 * waits rather than direct method calls. The constructor resets the host and the event manager,
 * points every saved file at a temporary folder, registers the example scenes and records board
 * and checkpoint events into one list that the assertions read through Raised. Each test sets up
 * its board before play starts, either by writing a layout file that the campaign's first level
 * points to or by calling Resume. Dispose puts the shared first-level data back and deletes the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIREVAN.Boards;
using BRIREVAN.Campaigns.Zen;
using BRIREVAN.Checkpoint;
using BRIREVAN.Events;
using UnityEngine;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Plays Zen from the start as example/ does (scene table, frames, typed input) on boards set up
    /// through the level's own data: its layout, or the controller data a checkpoint resume restores.
    /// The boards lie on a background of stones numbered (x + 2y) % 4 + 2, which has neither match
    /// nor move, with plain stones (0, 1) placed on it.
    /// </summary>
    [Collection("Engine")]
    public class ZenBoardTests : IDisposable
    {
        /// <summary>Swapping 2:0 and 3:0 makes the one match 0:0-2:0.</summary>
        internal const string Row = "0:0=0 1:0=0 3:0=0";
        /// <summary>Swapping 2:0 and 3:0 makes 0:0-2:0 and 2:0-2:2; 2:7 and 3:7 make another move.</summary>
        internal const string Corner = Row + " 2:1=0 2:2=0 0:7=1 1:7=1 3:7=1";
        /// <summary>The cursor starts at 0:0; this swaps 2:0 and 3:0.</summary>
        internal static readonly string[] SwapAtRow = { "press Right", "press Right", "press Action1", "press Right", "press Action1", "wait 1" };

        /// <summary>
        /// A random folder name per test instance, so save files from one test never reach another;
        /// Dispose deletes it with all its contents.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Events in the order they were raised, filled by the listeners that Listen adds.
        /// </summary>
        private readonly List<Events.Event> events = new List<Events.Event>();
        /// <summary>The first level's seed in the campaign data, which some tests change.</summary>
        private readonly string seed = Metadata.Seed;

        public ZenBoardTests()
        {
            // The listeners are added after the static field is cleared, so they register on
            // whatever EventManager.Instance returns from then on.
            Host.Reset();
            // A fresh event manager: the campaigns of earlier tests are still listening to the old one.
            typeof(EventManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Directory.CreateDirectory(folder);
            Host.PersistentDataPath = folder;
            Settings.DataPath = folder;
            Example.Scenes.Register();
            Example.Commands.Start();
            Listen<BoardMatchEvent>();
            Listen<BoardInvalidMoveEvent>();
            Listen<BoardMagicSquareEvent>();
            Listen<BoardGameOverEvent>();
            Listen<CheckpointSaveEvent>();
        }

        /// <summary>
        /// Metadata belongs to the campaign factory and outlives this instance, so a layout or seed
        /// left here would carry into the next test.
        /// </summary>
        public void Dispose()
        {
            Metadata.Layout = string.Empty;
            Metadata.Seed = seed;
            Host.Reset();
            Directory.Delete(folder, true);
        }

        private static GameManager Game => Singleton<GameManager>.Instance;
        private static Board Board => Board.Instance;
        /// <summary>The data the campaign builds its first level from (kept by the campaign factory).</summary>
        private static Levels.LevelMetadata Metadata => Campaigns.CampaignFactory.CampaignMetadata("C1").Levels[0];

        private void Listen<T>() where T : Events.Event
        {
            EventManager.Instance.AddListener<T>(e => events.Add(e));
        }

        private List<T> Raised<T>() => events.OfType<T>().ToList();

        private static void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Example.Commands.Run(line);
            }
        }

        /// <summary>
        /// {"tokens": {...}, "highlightedTiles": [...]} of the background with the stones "x:y=n ..."
        /// on it, every tile highlighted but the given ones when any are given.
        /// </summary>
        private static string Layout(string stones, params string[] notHighlighted)
        {
            // Keys run row by row, with x = i % 8 and y = i / 8; i = 10 gives "2:1".
            var keys = Enumerable.Range(0, 64).Select(i => (i % 8) + ":" + (i / 8)).ToList();
            // Worked numbers: 2:1 gives (2 + 2) % 4 + 2 = 4, and 3:0 gives 3 % 4 + 2 = 5, so
            // background stones range from 2 to 5 and never clash with the plain stones 0 and 1.
            var numbers = keys.ToDictionary(key => key, key => (new Coordinate(key).X + 2 * new Coordinate(key).Y) % 4 + 2);
            // "1:0=0" splits into key "1:0" and number 0, which replaces the background number at
            // that tile.
            foreach (string[] stone in stones.Split(' ').Select(s => s.Split('=')))
            {
                numbers[stone[0]] = int.Parse(stone[1]);
            }
            // With no exceptions, no tile is highlighted; with the three Row tiles excepted, the
            // other 61 of the 64 are.
            var highlighted = notHighlighted.Length > 0 ? keys.Except(notHighlighted) : keys.Take(0);
            return "{\"tokens\":{" + string.Join(",", numbers.Select(n => $"\"{n.Key}\":{{\"kind\":\"Stone\",\"number\":{n.Value}}}"))
                + "},\"highlightedTiles\":[" + string.Join(",", highlighted.Select(key => "\"" + key + "\"")) + "]}";
        }

        /// <summary>What a checkpoint resume restores: the controller data and the level's count.</summary>
        internal static void Resume(string stones, int magicSquares = 0, params string[] notHighlighted)
        {
            // Tests call this before "call StartScreen.OnPlay", so the board and the level's
            // magic-square count exist when play begins.
            Game.ControllerData = Layout(stones, notHighlighted);
            Game.Campaign.Level.Deserialize("{\"magicSquares\":" + magicSquares + "}");
        }

        private static Dictionary<string, string> Stones()
        {
            // Serialized tokens by tile, so that boards taken before and after a move compare
            // entry by entry.
            return Board.Tokens.ToDictionary(t => t.Key, t => t.Value.Serializer.Serialize());
        }

        [Fact]
        public void AMatchingSwapClearsScoresRefillsAndEndsTheTurn()
        {
            string layout = Path.Combine(folder, "layout.json");
            File.WriteAllText(layout, Layout(Corner));
            Metadata.Layout = layout;
            // A fixed seed for the first level while this test runs; Dispose restores the one
            // captured at construction.
            Metadata.Seed = "1F2E3";
            Run("call StartScreen.OnPlay", "wait 1");
            var before = Stones();

            Run(SwapAtRow);

            BoardMatchEvent match = Assert.Single(Raised<BoardMatchEvent>());
            // The file through 2:0 is reported before the rank, and both include the swapped tile
            // 2:0.
            Assert.Equal(new[] { "2:0 2:1 2:2", "0:0 1:0 2:0" }, match.Matches.Select(m => string.Join(" ", m)));
            // Two matches, one rank and one file: 2 * 2 * 100 + 1 * 1 * 400.
            Assert.Equal(800, Game.Campaign.Player.Score);
            var cleared = new[] { "0:0", "1:0", "2:0", "2:1", "2:2" };
            // Every cleared tile is refilled with a plain stone, 0 or 1.
            Assert.All(cleared, key => Assert.InRange(Board.Tokens[key].Number, 0, 1));
            // 3:0 is left out because the swap moved the background stone from 2:0 there, which
            // the next assertion checks.
            Assert.Equal(before.Where(t => !cleared.Contains(t.Key) && t.Key != "3:0"), Stones().Where(t => !cleared.Contains(t.Key) && t.Key != "3:0"));
            Assert.Equal(before["2:0"], Stones()["3:0"]);
            // After a match, exactly the cleared tiles are highlighted.
            Assert.Equal(cleared.OrderBy(k => k), Board.HighlightedTiles.OrderBy(k => k));
            Assert.Equal(2, Game.Campaign.Level.Turn);
            Assert.Equal(BoardState.Ready, Board.State);
        }

        [Fact]
        public void ASwapWithoutMatchIsRefusedAndChangesNothing()
        {
            string layout = Path.Combine(folder, "layout.json");
            File.WriteAllText(layout, Layout(Corner));
            Metadata.Layout = layout;
            Run("call StartScreen.OnPlay", "wait 1");
            string before = Board.Serialize();

            // Three presses to the right put the cursor on 3:0, so this swaps 3:0 (number 0) with
            // 4:0 (background (4 + 0) % 4 + 2 = 2), which lines up nothing.
            Run("press Right", "press Right", "press Right", "press Action1", "press Right", "press Action1", "wait 1");

            BoardInvalidMoveEvent refused = Assert.Single(Raised<BoardInvalidMoveEvent>());
            Assert.Equal("3:0 4:0", refused.From + " " + refused.To);
            // A refused move leaves the whole serialized board unchanged, highlights included.
            Assert.Equal(before, Board.Serialize());
            Assert.Empty(Raised<BoardMatchEvent>());
            Assert.Equal(1, Game.Campaign.Level.Turn);
        }

        [Fact]
        public void TheFourthMagicSquareLevelsUpToANewLayoutAPoemAndItsCommentary()
        {
            // Three magic squares are already counted, and only the Row tiles are left
            // unhighlighted.
            Resume(Row, 3, "0:0", "1:0", "2:0");
            Run("call StartScreen.OnPlay", "wait 1");
            Assert.Equal(61, Board.HighlightedTiles.Count);
            var poems = new List<Poem>();
            // Added after play starts, so only the poem and the level-up caused by the swap are
            // counted.
            EventManager.Instance.AddListener<CampaignPoetrySetCurrentEvent>(e => poems.Add(e.Poem));
            var completed = new List<int>();
            EventManager.Instance.AddListener<BoardLevelUpEvent>(e => completed.Add(e.Level.Number));

            Run(SwapAtRow);
            Run("wait 3");

            Assert.Single(Raised<BoardMagicSquareEvent>());
            // The completed level reports number 1, and the campaign moves on to level 2 with its
            // count reset to 0.
            Assert.Equal(1, Assert.Single(completed));
            Assert.Equal(2, Game.Campaign.Level.Number);
            Assert.Equal(0, Game.Campaign.Level.MagicSquares);
            Assert.Empty(Board.HighlightedTiles);
            Assert.All(Board.Tokens.Values, token => Assert.InRange(token.Number, 0, 1));
            // The dealt layout has no standing match but offers at least one move.
            Assert.Empty(Board.Matches(Board.Tokens));
            Assert.NotEmpty(Board.Moves);
            Assert.True(Assert.Single(poems).enabled);
            // The enabled poem's commentary is the text the overlay shows.
            Assert.Equal(poems[0].commentary, UnityEngine.Object.FindObjectOfType<Boards.Zen.BoardOverlay>().messageText.Message);
        }

        [Fact]
        public void ABoardWithoutMovesEndsTheGameAndDealsANewLayout()
        {
            // No magic squares are counted and no tile is highlighted, so the swap's match on Row
            // leaves the refilled board with no move.
            Resume(Row);
            Run("call StartScreen.OnPlay", "wait 1");

            Run(SwapAtRow);
            Run("wait 3");

            Assert.Single(Raised<BoardGameOverEvent>());
            Assert.Equal("No moves. The path\nof stones has changed.", UnityEngine.Object.FindObjectOfType<Boards.Zen.BoardOverlay>().messageText.Message);
            // The score is 0 even though the swap made a match.
            Assert.Equal(0, Game.Campaign.Player.Score);
            Assert.Equal(1, Game.Campaign.Level.Number);
            Assert.All(Board.Tokens.Values, token => Assert.InRange(token.Number, 0, 1));
            Assert.NotEmpty(Board.Moves);
            // One save event is seen unhandled and another handled, and the game file is written
            // into the temporary folder.
            Assert.Contains(Raised<CheckpointSaveEvent>(), e => !e.Handled);
            Assert.Contains(Raised<CheckpointSaveEvent>(), e => e.Handled);
            Assert.True(File.Exists(Settings.FilenameFromKey(SettingsKey.Game, ".txt")));
        }

        [Fact]
        public void ARunEndingAtTheEdgeMatchesAndAMissingTokenBreaksARun()
        {
            // 5:7 to 7:7 is a run ending at the board's edge. Column 0 has stones at 0:3, 0:4 and
            // 0:6, and 0:5 holds a background 4.
            Resume("5:7=0 6:7=0 7:7=0 0:3=0 0:4=0 0:6=0");
            Run("call StartScreen.OnPlay", "wait 1");
            // Dropping 0:5 leaves a gap in column 0; the single expected match shows that the gap
            // is not bridged.
            var stones = Board.Tokens.Where(t => t.Key != "0:5").ToDictionary(t => t.Key, t => t.Value.Serializer);

            Assert.Equal("5:7 6:7 7:7", string.Join(" ", Assert.Single(Board.Matches(stones))));
        }

        [Fact]
        public void AValidMoveIgnoresTokensThatHaveGone()
        {
            Resume(Row);
            Run("call StartScreen.OnPlay", "wait 1");
            // Swapping 2:0 and 3:0 would complete 0:0 to 2:0, so the move is valid here.
            Assert.Equal(BoardMove.Swap, Board.ValidMove(new Coordinate(2, 0), new Coordinate(3, 0)));

            // Clearing 0:0 takes away one stone of that run, so the same swap no longer makes a
            // match.
            Board.Clear(new List<List<string>> { new List<string> { "0:0" } });

            Assert.Equal(BoardMove.None, Board.ValidMove(new Coordinate(2, 0), new Coordinate(3, 0)));
        }
    }
}
