using System;
using System.Collections.Generic;
using BRIREVAN.Boards;
using BRIREVAN.Boards.Poker;
using BRIREVAN.Players;
using BRIREVAN.Tokens;
using Board = BRIREVAN.Boards.Poker.Board;

namespace BRIREVAN.AI.Poker
{
    /// <summary>
    /// A candidate swap for a computer player, weighed when it is made: the moved card is
    /// claimed by the player, and the hands the claimed cards then make count for the player
    /// (and against, when they are another's), each by its rank; without a hand, each of the
    /// player's cards next to the target counts one.
    /// </summary>
    public class PokerMove : Move, IComparable<PokerMove>
    {
        public PokerMove(Board board, IPlayer player, Coordinate from, Coordinate to) : base(from, to)
        {
            MoveWeight = Weigh(board, player);
        }

        public int MoveWeight { get; private set; }

        public int CompareTo(PokerMove other)
        {
            return MoveWeight.CompareTo(other.MoveWeight);
        }

        int Weigh(Board board, IPlayer player)
        {
            // The claimed cards after the swap: the moved card is the player's and lies on To.
            var cards = new Dictionary<string, TokenSerializer>();
            foreach (var pair in board.Tokens)
            {
                if (pair.Value != null && !string.IsNullOrEmpty(pair.Value.Owner))
                {
                    cards[pair.Key] = pair.Value.Serializer;
                }
            }
            Token fromToken = board.TokenAt(From);
            Token toToken = board.TokenAt(To);
            cards.Remove(From.Key);
            cards.Remove(To.Key);
            if (fromToken != null)
            {
                TokenSerializer moved = fromToken.Serializer;
                moved.Owner = player.Id;
                cards[To.Key] = moved;
            }
            if (toToken != null && !string.IsNullOrEmpty(toToken.Owner))
            {
                cards[From.Key] = toToken.Serializer;
            }

            int weight = 0;
            List<Hand> hands;
            board.Matches(cards, board.HoleCards, out hands);
            foreach (Hand hand in hands)
            {
                int value = ((int)hand.Id + 1) * 100;
                weight += hand.Owner == player.Id ? value : -value;
            }
            if (hands.Count == 0)
            {
                foreach (Compass direction in new[] { Compass.North, Compass.South, Compass.East, Compass.West })
                {
                    Coordinate neighbor = board.CoordinateAt(To, direction);
                    TokenSerializer card;
                    if (neighbor != null && cards.TryGetValue(neighbor.Key, out card) && card.Owner == player.Id)
                    {
                        weight++;
                    }
                }
            }
            return weight;
        }
    }
}
