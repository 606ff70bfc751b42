using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Tokens;
using UnityEngine;

namespace BRIREVAN.Boards.Booby
{
    /// <summary>
    /// A match-3 board whose match regions are groups of four keys, where circle and triangle
    /// flavors can pair with their Booby variants.
    /// </summary>
    public class Board : BRIREVAN.Boards.Board
    {
        //
        // Events
        //
        public override void SubscribeEvents()
        {
            global::EasyTouch.On_SwipeStart += OnSwipeStart;
            global::EasyTouch.On_Swipe += OnSwipe;
            global::EasyTouch.On_SwipeEnd += OnSwipeEnd;
            global::EasyTouch.On_SimpleTap2Fingers += OnSimpleTap2Fingers;
            base.SubscribeEvents();
        }

        public override void UnsubscribeEvents()
        {
            global::EasyTouch.On_SwipeStart -= OnSwipeStart;
            global::EasyTouch.On_Swipe -= OnSwipe;
            global::EasyTouch.On_SwipeEnd -= OnSwipeEnd;
            global::EasyTouch.On_SimpleTap2Fingers -= OnSimpleTap2Fingers;
            base.UnsubscribeEvents();
        }

        //
        // Board
        //

        /// <summary>
        /// The match regions are the four files, then the four ranks, of the central 4 x 4 (the
        /// columns the north spawn points 2:7 to 5:7 feed), four keys each as Matches reads them.
        /// </summary>
        protected override void CreateRegions()
        {
            base.CreateRegions();
            IEnumerable<int> centre = Enumerable.Range(2, 4);
            MatchRegions = centre.Select(x => centre.Select(y => new Coordinate(x, y).Key).ToList())
                .Concat(centre.Select(y => centre.Select(x => new Coordinate(x, y).Key).ToList())).ToList();
            MatchRegion = MatchRegions.SelectMany(region => region).Distinct().ToList();
        }

        protected override IEnumerator DoResolveMove()
        {
            // Continue resolving while there are matches
            List<List<string>> matches;
            // Turn-by-turn mode checks the tiles collection, while cascade mode checks every token
            // on the board.
            if (Rules.HasFlag(GameRules.ManualSelection))
            {
                // Turn-by-turn
                matches = Matches(tiles);
            }
            else
            {
                // Cascade
                matches = Matches(Tokens);
            }
            while (matches.Count > 0)
            {
                // Raise match event for SFX
                Events.Raise(new BoardMatchEvent
                {
                    Board = this,
                    Campaign = Campaign,
                    Matches = matches
                });

                if (Rules.HasFlag(GameRules.HighlightMatchingRegion))
                {
                    // Highlight matching region
                    HighlightRegion(matches);
                }

                // Animate until all have disappeared
                yield return StartCoroutine(AnimateDisappear(matches));

                // Clear selection
                CoordinateSelection.Clear();

                // Clear set of tokens
                Clear(matches);

                // Wait to start filling
                State = BoardState.Fill;
                if (Rules.HasFlag(GameRules.ManualFill))
                {
                    // Wait to the fill operation
                    if (SwipeAction != SwipeAction.AdvancePhase)
                    {
                        yield return StartCoroutine(WaitFor(BoardState.Filling));
                    }
                }
                else
                {
                    State = BoardState.Filling;
                }

                // Player controls gravity direction for fill
                if (Rules.HasFlag(GameRules.ManualFill))
                {
                    // The player's swipe direction sets the direction of the refill.
                    Fill(matches, true, SwipeDirection);

                    // Normal game mechanic does not default to Gravity
                    // Otherwise, player will be disoriented or may feel there is a penalty
                }
                else
                {
                    Fill(matches, true);
                }
                // In turn-by-turn mode only one round of matches is resolved per move.
                if (Rules.HasFlag(GameRules.ManualSelection))
                {
                    // Turn-by-turn, loop exits after refill from player selection
                    break;
                }
                else
                {
                    // Wait for any movement, cascade will finish before checking for more matches
                    yield return StartCoroutine(WaitForTokens(true));

                    // Cascade, check for matches until no more
                    matches = Matches(Tokens);
                }
            }
        }

        //
        // Board
        //

        // Check if token swap created a new match
        public override BoardMove ValidMove(Coordinate from, Coordinate to)
        {
            // Quick validation of adjacent Coordinate 
            BoardMove move = base.ValidMove(from, to);
            if (move == BoardMove.None)
            {
                // Fail move if base Coordinate validation fails
                return move;
            }

            string fromKey = from.Key;
            string toKey = to.Key;

            // Make copy of layout
            Dictionary<string, TokenSerializer> tokenSerializers = new Dictionary<string, TokenSerializer>();
            foreach (var key in Tokens.Keys)
            {
                // A missing token is logged and left out of the copy, so its key cannot take part
                // in a match.
                if (Tokens[key] == null)
                {
                    Log.Error(string.Format("Booby.Board.IsValidSwap() found missing token at {0}", key));
                    continue;
                }
                tokenSerializers[key] = new TokenSerializer(Tokens[key]);
            }

            // Swap candidates with serializer
            tokenSerializers[fromKey] = new TokenSerializer(Tokens[toKey]);
            tokenSerializers[toKey] = new TokenSerializer(Tokens[fromKey]);

            List<List<string>> matches = Matches(tokenSerializers);
            if (matches.Count > 0)
            {
                // Match found, indicate valid swap
                return BoardMove.Swap;
            }

            return BoardMove.None;
        }

        // Create initial board with valid two-way or three-way match combinations, 0 and 1, for campaign type
        protected override void CreateInitialLayout()
        {
            base.CreateInitialLayout();
            List<List<string>> matches = Matches(Tokens);
            // Clearing and refilling repeats until the starting board holds no matches, so play
            // never opens with a free one; this loops as long as refills keep producing matches.
            while (matches.Count > 0)
            {
                Clear(matches);
                Fill(matches, false);
                matches = Matches(Tokens);
            }
        }

        public override List<List<string>> Matches(Dictionary<string, TokenSerializer> tokenSerializers)
        {
            List<int> matchOrder;
            List<List<string>> results = new List<List<string>>();
            // Regions 0 to 3 and 4 to 7 are checked in a different order depending on the axis of
            // the last move, which changes the order of the results.
            if (lastMove == BoardAxis.File)
            {
                matchOrder = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7 };
            }
            else
            {
                matchOrder = new List<int> { 4, 5, 6, 7, 0, 1, 2, 3 };
            }
            foreach (var index in matchOrder)
            {
                List<TokenSerializer> serializers = new List<TokenSerializer>();
                foreach (var key in MatchRegions[index])
                {
                    if (tokenSerializers.ContainsKey(key))
                    {
                        serializers.Add(tokenSerializers[key]);
                    }
                }
                // Only regions with all four keys present count, so a region touching a missing
                // token never matches.
                if (serializers.Count == 4)
                {
                    // Check if any two had the same token off the same type
                    var distinctTokens =
                        (from s in serializers
                        group s by new { Kind = s.Kind, Flavor = s.Flavor, Number = s.Number } into g
                        select g.First()).ToList();
                    // A single Kind, Flavor and Number group means all four tokens are identical.
                    if (distinctTokens.Count == 1)
                    {
                        results.Add(MatchRegions[index]);
                        continue;
                    }

                    // Check if some of the duplicates were two circle types
                    // red, green, blue, purple, yellow, orange
                    var circles = serializers.Where(s => s.Flavor == TokenFlavor.Circle);
                    var boobyCircles = serializers.Where(s => s.Flavor == TokenFlavor.BoobyCircle);
                    if (distinctTokens.Count == 2)
                    {
                        // With exactly two distinct groups, a mix of Circle and BoobyCircle also
                        // counts as a match.
                        if ((boobyCircles.Count() > 0 && circles.Count() > 0))
                        {
                            results.Add(MatchRegions[index]);
                        }
                    }

                    // Check if some of the duplicates were two triangle types
                    // red, green, blue, purple, yellow, orange
                    var triangles = serializers.Where(s => s.Flavor == TokenFlavor.Triangle);
                    var boobyTriangles = serializers.Where(s => s.Flavor == TokenFlavor.BoobyTriangle);
                    if (distinctTokens.Count == 2)
                    {
                        // Both checks can add the same region twice when a region holds circles
                        // and triangles of both kinds.
                        if ((boobyTriangles.Count() > 0 && triangles.Count() > 0))
                        {
                            results.Add(MatchRegions[index]);
                        }
                    }
                }
            }
            return results;
        }

    }
}
