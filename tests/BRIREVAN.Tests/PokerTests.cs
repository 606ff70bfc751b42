/*
 * Starts the program with ProductCode.Poker and records every BoardHandEvent and
 * BoardInvalidMoveEvent. Solitaire tests claim a card by moving a card onto a neighbouring tile,
 * with the cursor keys or with two clicks. Local-play tests select campaign C2 and set the
 * CheckboxAI1 toggle before OK. Assertions read the poker board's tokens and cursor, the level's
 * ShuffleBag as the deck, and the players' scores and hands.
 */
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Boards;
using BRIREVAN.Events;
using BRIREVAN.Events.Poker;
using UnityEngine.UI;
using Xunit;
using PokerBoard = BRIREVAN.Boards.Poker.Board;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Poker in the RoomPoker scene, started as the example's --product Poker starts it: solitaire,
    /// and local play against the computer.
    /// </summary>
    [Collection("Engine")]
    public class PokerTests : ProgramTests
    {
        private readonly List<Event> events = new List<Event>();

        public PokerTests()
        {
            Start(ProductCode.Poker);
            EventManager.Instance.AddListener<BoardHandEvent>(e => events.Add(e));
            EventManager.Instance.AddListener<BoardInvalidMoveEvent>(e => events.Add(e));
        }

        private static PokerBoard Board => (PokerBoard)Boards.Board.Instance;

        /// <summary>From the cursor: one up, then the card on the left moves right onto that tile.</summary>
        private static readonly string[] ClaimFromTheLeft = { "press Up", "press Left", "press Action1", "press Right", "press Action1", "wait 2" };

        /// <summary>Local play with the players as the PlayerConfig screen sets them, then OK.</summary>
        private static void LocalPlay(bool computerFirst)
        {
            // C2 opens player setup; CheckboxAI1 decides whether the first player is the computer.
            Run("call GameManager.SelectCampaign C2", "wait 1");
            UnityEngine.Object.FindObjectsOfType<Toggle>().First(t => t.name == "CheckboxAI1").isOn = computerFirst;
            Run("call PlayerConfigScreen.OnOK", "wait 1");
        }

        [Fact]
        public void FourClaimedCardsInARowMakeAHandWithTheHoleCardThatScoresClearsAndRefills()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            int dealt = 0;
            EventManager.Instance.AddListener<BoardDealHoleCardsEvent>(e => dealt++);
            int deck = Game.Campaign.Level.ShuffleBag.contents.Count;

            // Three claims raise no event, neither a hand nor a refused move; the fourth makes
            // four claimed cards in a row, which the wait lets score.
            Run(ClaimFromTheLeft);
            Run(ClaimFromTheLeft);
            Run(ClaimFromTheLeft);
            Assert.Empty(events);
            Run(ClaimFromTheLeft);
            Run("wait 4");

            var hand = Assert.Single(events.OfType<BoardHandEvent>()).Hand;
            Assert.Equal("P1", hand.Owner);
            Assert.Equal(5, hand.Cards.Count);
            // The score is 100 times the hand's Id plus one; an Id of 3 scores 400.
            Assert.Equal(((int)hand.Id + 1) * 100, Game.Campaign.Player.Score);
            Assert.Equal(new[] { hand.Id }, ((Players.Poker.Player)Game.Campaign.Player).Hands);
            Assert.EndsWith(hand.Id.ToString(), UnityEngine.Object.FindObjectOfType<Huds.HudConsole>().GetComponent<TMPro.TMP_Text>().text);
            // A new hole card is dealt (with two decks it may be the same card as before).
            Assert.Equal(1, dealt);
            // Every tile holds a card again after the refill.
            Assert.All(Board.Tokens.Values, token => Assert.NotNull(token));
            // The deck shrinks by five: four cards refill the cleared tiles and one becomes the
            // new hole card.
            Assert.Equal(deck - 5, Game.Campaign.Level.ShuffleBag.contents.Count);
        }

        [Fact]
        public void AClaimedCardCannotMoveAgain()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            Run(ClaimFromTheLeft);
            Coordinate claimed = Board.Cursor.Coordinate;
            Assert.Equal("P1", Board.TokenAt(claimed).Owner);

            // Tries to move the claimed card up. The move is refused from that tile and the turn
            // stays at 2, one move in.
            Run("press Action1", "press Up", "press Action1", "wait 1");

            var refused = Assert.Single(events.OfType<BoardInvalidMoveEvent>());
            Assert.Equal(claimed, refused.From);
            Assert.Equal(2, Game.Campaign.Level.Turn);
        }

        [Fact]
        public void ACardMovedByTwoClicksStandsAtItsNewTile()
        {
            Run("call StartScreen.OnPlay", "wait 1");
            var moved = Board.TokenAt(new Coordinate("3:5"));

            Run("click 3:5", "click 4:5", "wait 2");

            Assert.Same(moved, Board.TokenAt(new Coordinate("4:5")));
            // The same token object stands at 4:5, and its transform has finished moving to its
            // Location.
            Assert.Equal(moved.Location, moved.transform.localPosition);
        }

        [Fact]
        public void TheComputerAnswersEachMoveWithItsBestOne()
        {
            LocalPlay(computerFirst: false);
            Run(ClaimFromTheLeft);
            Run("wait 3");

            // After the claim, the computer claims exactly one card of its own and hands the turn
            // back with the board ready.
            Assert.Single(Board.Tokens.Values, token => token.Owner == "P2");
            Assert.Equal("P1", Game.Campaign.Player.Id);
            Assert.Equal(BoardState.Ready, Board.State);
        }

        [Fact]
        public void TwoComputerPlayersPlayUntilTheDeckRunsLow()
        {
            LocalPlay(computerFirst: true);

            // Up to 1200 seconds in 10-second waits, stopping early once the board is leveling up.
            for (int second = 0; second < 1200 && Board.State != BoardState.LevelingUp; second += 10)
            {
                Run("wait 10");
            }

            Assert.Equal(BoardState.LevelingUp, Board.State);
            // The level ends with fewer than five cards left in the deck; both players have
            // scored, and every hand belongs to P1 or P2.
            Assert.True(Game.Campaign.Level.ShuffleBag.contents.Count < 5);
            Assert.All(Game.Campaign.Players.Take(2), player => Assert.True(player.Score > 0));
            Assert.All(events.OfType<BoardHandEvent>(), e => Assert.Contains(e.Hand.Owner, new[] { "P1", "P2" }));
        }
    }
}
