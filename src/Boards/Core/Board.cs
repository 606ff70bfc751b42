using System.Collections;
using System.Collections.Generic;
using BRIREVAN.Campaigns;
using BRIREVAN.Extensions;
using BRIREVAN.Players;
using BRIREVAN.Levels;
using UnityEngine;
using BRIREVAN.Tokens;
using System.Linq;
using BRIREVAN.Commands;
using BRIREVAN.Events;

namespace BRIREVAN.Boards.Core
{
    /// <summary>
    /// Base match-3 board that validates swaps by testing them on a copy of the layout and resolves
    /// cascades of matches.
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
                    Log.Error(string.Format("Board.IsValidSwap() found missing token at {0}", key));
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
            // Clearing and refilling repeats until the starting board holds no matches.
            while (matches.Count > 0)
            {
                Clear(matches);
                Fill(matches, false);
                matches = Matches(Tokens);
            }
        }
    }
}
