/*
 * Drives the Core and Booby match games through the same command lines a player's session uses.
 * Start(product) switches the product first, so the campaigns, seeds, tips and texts cached for
 * the previous product are dropped. Each test adds its listeners after Start, because Start
 * replaces the event manager. The shared events list then collects what the board raises while Run
 * advances frames, and the assertions read the board, campaign and player that GameManager holds.
 */
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Boards;
using BRIREVAN.Events;
using BRIREVAN.Tokens;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// The match games that share Zen's board base, Core and Booby, started as the example's
    /// --product starts them.
    /// </summary>
    [Collection("Engine")]
    public class ProductTests : ProgramTests
    {
        /// <summary>
        /// Filled by every listener that Listen adds. xUnit builds a new instance for each fact, so
        /// events from one test never reach another.
        /// </summary>
        private readonly List<Event> events = new List<Event>();

        /// <summary>
        /// Call only after Start. Start clears the event manager's static instance, so a listener
        /// added earlier would sit on the discarded manager and hear nothing.
        /// </summary>
        private void Listen<T>() where T : Event
        {
            EventManager.Instance.AddListener<T>(e => events.Add(e));
        }

        [Fact]
        public void CoreRefusesASwapWithoutARunAndASwipeThatMakesOneScoresUntilNoMoveIsLeft()
        {
            Start(ProductCode.Core);
            Listen<BoardInvalidMoveEvent>();
            Listen<BoardMatchEvent>();
            // The tutorial layout: stones 0 at 0:0, 1:0 and 3:0 on a background without moves.
            Run("call StartScreen.OnPlay", "wait 1");
            // Moves lists the swaps that would make a match. On this layout there are exactly two
            // before any input.
            Assert.Equal(2, Board.Instance.Moves.Count);

            // The cursor goes three cells right and is selected, then goes one more right and is
            // selected again. That asks to swap 3:0 with 4:0, as the next assertion confirms.
            Run("press Right", "press Right", "press Right", "press Action1", "press Right", "press Action1", "wait 1");
            // Assert.Single checks that exactly one refusal was raised and returns it for From.
            // The second Single() then reads the same event's To.
            Assert.Equal("3:0 4:0", string.Join(" ", Assert.Single(events.OfType<BoardInvalidMoveEvent>()).From, events.OfType<BoardInvalidMoveEvent>().Single().To));
            // A refused swap costs no turn, so the level is still on its first turn.
            Assert.Equal(1, Game.Campaign.Level.Turn);

            // The swipe moves stone 0 from 3:0 onto 2:0, completing the run at 0:0 1:0 2:0. Three
            // seconds lets the clear, the refill and any cascades settle.
            Run("swipe 3:0 West", "wait 3");

            // The run, then what the refill cascades into.
            Assert.Equal("0:0 1:0 2:0", string.Join(" ", events.OfType<BoardMatchEvent>().First().Matches.Single()));
            Assert.Equal(Compass.West, Board.Instance.SwipeDirection);
            // The check uses >= rather than equality, because cascades after the refill can add
            // points beyond the first run's.
            Assert.True(Game.Campaign.Player.Score >= 200);
            // Once the cascades stop and no swap makes a match, the board ends the game.
            Assert.Equal(BoardState.GameOver, Board.Instance.State);
        }

        [Fact]
        public void BoobyMatchesFourOfAKindOrAStonePairedWithItsBoobyVariantInTheCentralRegions()
        {
            Start(ProductCode.Booby);
            Listen<BoardMatchEvent>();
            Run("call StartScreen.OnPlay", "wait 1");
            List<Coordinate> move = Board.Instance.Moves[0];

            // The move is raised straight on the event manager instead of through input. Handled
            // is false so the board acts on it, and From and To are the first listed move, which
            // is known to make a match.
            EventManager.Instance.Raise(new BoardMoveCommandEvent { Handled = false, Board = Board.Instance, Campaign = Game.Campaign, Player = Game.Campaign.Player, From = move[0], To = move[1] });
            var flavors = new List<List<TokenFlavor>>();
            // Added before any frame runs, so each match event is seen while its cells still hold
            // the matched tokens. Each region's coordinate keys become the flavors of those
            // tokens.
            EventManager.Instance.AddListener<BoardMatchEvent>(e => flavors.AddRange(e.Matches.Select(m => m.Select(key => Board.Instance.TokenAt(new Coordinate(key)).Serializer.Flavor).ToList())));
            Run("wait 3");

            Assert.NotEmpty(flavors);
            // Enumerable.Range(2, 4) yields 2, 3, 4 and 5, so every matched cell must lie in that
            // central 4 by 4 block.
            var centre = Enumerable.Range(2, 4);
            foreach (List<string> region in events.OfType<BoardMatchEvent>().SelectMany(e => e.Matches))
            {
                Assert.Equal(4, region.Count);
                Assert.All(region, key => Assert.Contains(new Coordinate(key).X, centre));
                Assert.All(region, key => Assert.Contains(new Coordinate(key).Y, centre));
            }
            foreach (List<TokenFlavor> region in flavors)
            {
                // A region passes when all its flavors are equal, or when it mixes only Circle
                // with BoobyCircle, or only Triangle with BoobyTriangle. If it fails, the message
                // lists the region's flavors.
                Assert.True(region.Distinct().Count() == 1
                    || region.All(f => f == TokenFlavor.Circle || f == TokenFlavor.BoobyCircle)
                    || region.All(f => f == TokenFlavor.Triangle || f == TokenFlavor.BoobyTriangle), string.Join(" ", region));
            }
            // Each matched region scores 100, so two regions give 200 and three give 300.
            Assert.Equal(100 * flavors.Count, Game.Campaign.Player.Score);
        }

        [Fact]
        public void ABoobyBoardLaidOutWithNoMoveEndsTheGame()
        {
            Start(ProductCode.Booby);
            // A seed whose layout has no swap that makes a match.
            Campaigns.CampaignFactory.CampaignMetadata("C1").Levels[0].Seed = "39";
            Restart();
            Listen<BoardGameOverEvent>();
            Run("call StartScreen.OnPlay", "wait 1");

            Assert.Empty(Board.Instance.Moves);
            Assert.Single(events.OfType<BoardGameOverEvent>());
            // An empty move list must raise exactly one game-over event, which puts GameManager
            // into GameOver.
            Assert.Equal(GameState.GameOver, Game.State);
        }
    }
}
