/*
 * Runs a match-three board variant. A swap is allowed only if it would form a match. Matches are
 * resolved by raising BoardMatchEvent, animating, clearing and refilling. On game over the current
 * level is rebuilt with a fresh seed. Resolution loops until no matches remain, except under
 * ManualSelection, where it makes one pass. Move validation copies every token into a reusable
 * TokenSerializer map, swaps the two entries and runs Matches on that copy, so the live tokens are
 * left untouched. Mouse presses on tokens become TokenTouchDownEvent raises.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using BRIREVAN.Extensions;
using BRIREVAN.Events;
using BRIREVAN.Localization;
using BRIREVAN.Boards;
using BRIREVAN.Checkpoint;
using BRIREVAN.Products;
using BRIREVAN.Audio;
using BRIREVAN.Tokens;

namespace BRIREVAN.Boards.Zen
{
    public class Board : Boards.Board
    {

        #region Private fields

        /// <summary>
        /// A snapshot of the board keyed by coordinate key, used only by ValidMove. Entries persist
        /// between calls and are re-initialized from the live tokens each time. A key is removed
        /// only when its token is found null.
        /// </summary>
        Dictionary<string, TokenSerializer> tokenSerializers = new Dictionary<string, TokenSerializer>();

        #endregion

        public Board()
        {
        }

        #region Protected methods and properties

        protected override void TokensSetMoveable()
        {
            // not used
        }

        protected override void TokensSetSelectable(Token token)
        {
            // not used
        }

        protected override void TokensReset()
        {
            // not used
        }

        protected override void OnBoardPickup(BoardPickupEvent e)
        {
            // nothing to do
        }

        public override IEnumerator GameOver()
        {

            // Every pause in the game-over sequence is half the swap animation time; a 0.5 second
            // swap gives 0.25 second pauses.
            float pauseDuration = animations.swapDuration / 2;

            // wait for board
            yield return StartCoroutine(WaitForTokens(false));
            // Highlights are cleared and the board faded before the overlay message is raised, so
            // the message appears over a settled board.
            yield return StartCoroutine(AnimateHighlightClear());
            yield return StartCoroutine(FadeTo());
            yield return BRIREVAN.WaitFor.Seconds(pauseDuration);

            // show overlay
            {
                string message = LocalizedTextIO.Text(LocalizationKey.GameOver, "No moves. The path\nof stones has changed.").Text;
                Events.Raise(new BoardOverlayMessageEvent()
                {
                    Board = this,
                    Message = message
                });
            }
            // The BoardGameOverEvent raised after this pause is handled by
            // BoardScore.OnBoardGameOver. That handler zeroes the player's score and match counts
            // and raises a BoardScoreEvent of 0.
            yield return BRIREVAN.WaitFor.Seconds(pauseDuration);

            // board game over
            Events.Raise(new BoardGameOverEvent()
            {
                Board = this,
                Campaign = Campaign
            });

            // generate a new level (layout)
            State = BoardState.LevelingUp;
            yield return BRIREVAN.WaitFor.Seconds(pauseDuration);
            // A random seed from the level's seed list gives a different layout for the same level
            // number. GameOver reloads the current number, while AdvancePhase loads the next one.
            Level.Seed = Level.Seeds.Random().Seed;
            yield return StartCoroutine(GotoLevelIndex(Game.Campaign.Level.Number));
            // The MoveResolvedEvent below reaches Campaign.OnMoveResolved, which raises
            // MoveEndEvent and then MoveStartEvent, so play goes on to the next turn on the new
            // layout.
            yield return BRIREVAN.WaitFor.Seconds(pauseDuration);

            // force a move event (to return to DoWork action)
            Events.Raise(new MoveResolvedEvent()
            {
                Board = this
            });
            // The checkpoint save is requested last so that it captures the regenerated level.
            yield return BRIREVAN.WaitFor.Seconds(pauseDuration);

            // request a checkpoint save to save new level state
            Events.Raise(new CheckpointSaveEvent()
            {
                Handled = false
            });

        }

        public override void AdvancePhase()
        {

            // Only LevelUp changes anything: None is ignored and every other phase is logged as an
            // error.
            switch (Phase)
            {

                case BoardPhase.None:

                    break;

                case BoardPhase.LevelUp:

                    State = BoardState.LevelingUp;
                    Level.Seed = Level.Seeds.Random().Seed;
                    // The coroutine is started but not awaited, so AdvancePhase returns while the
                    // next level is still loading; level 3 leads to 4.
                    StartCoroutine(GotoLevelIndex(Game.Campaign.Level.Number + 1));

                    break;

                default:
                    Log.Error($"Board.AdvancePhase() unhandled BoardPhase");
                    break;
            }
        }

        protected override IEnumerator DoResolveMove()
        {

            // match requests
            List<List<string>> matches;

            // pick matches source
            if (Rules.HasFlag(GameRules.ManualSelection))
            {
                // With ManualSelection the match search runs over tiles instead of the token map,
                // and the loop below makes a single pass.
                matches = Matches(tiles);
            } else {
                matches = Matches(Tokens);
            }

            // Each pass raises BoardMatchEvent, which BoardScore.OnBoardMatch scores, then
            // animates the matched tokens away, clears them, refills and rescans. Chain reactions
            // therefore resolve until Matches returns an empty list.
            while (matches.Count > 0)
            {

                // campaign match event
                Events.Raise(new BoardMatchEvent()
                {
                    Board = this,
                    Campaign = Campaign,
                    Matches = matches
                });

                // highlight matches
                if (Rules.HasFlag(GameRules.HighlightMatchingRegion))
                {
                    HighlightRegion(matches);
                }

                // animate matches and wait
                yield return StartCoroutine(AnimateDisappear(matches));

                // clear selection
                CoordinateSelection.Clear();

                // clear tokens
                Clear(matches);

                // set state fill
                State = BoardState.Fill;

                // wait for user input?
                if (Rules.HasFlag(GameRules.ManualFill))
                {
                    // Under ManualFill the coroutine waits for the Filling state, unless the swipe
                    // action is AdvancePhase, in which case it goes on at once and Fill also
                    // receives SwipeDirection. Without ManualFill the state is set to Filling
                    // directly.
                    if (SwipeAction != SwipeAction.AdvancePhase)
                    {
                        yield return StartCoroutine(WaitFor(BoardState.Filling));
                    }
                } else {
                    State = BoardState.Filling;
                }

                // fill board
                if (Rules.HasFlag(GameRules.ManualFill))
                {
                    Fill(matches, true, SwipeDirection);
                } else {
                    Fill(matches, true);
                }

                // if ManualSelection we're done matching, phase now advances to ManualSwap
                if (Rules.HasFlag(GameRules.ManualSelection))
                {
                    // ManualSelection leaves after one pass without the in-loop token wait; the
                    // wait after the loop still runs.
                    break;
                }

                // wait for tokens
                yield return StartCoroutine(WaitForTokens(true));

                // check again for matches
                matches = Matches(Tokens);
            }

            // wait for tokens - sometimes doesn't happen
            yield return StartCoroutine(WaitForTokens(false));
        }
        
        /// <summary>
        /// A move is valid only if the base check passes and swapping the two tokens would create
        /// at least one match on a copy of the board.
        /// </summary>
        public override BoardMove ValidMove(Coordinate from, Coordinate to)
        {

            BoardMove move = base.ValidMove(from, to);

            if (move == BoardMove.None)
            {
                return move;
            }

            string fromKey = from.Key;
            string toKey = to.Key;

            // build serializers
            foreach (string key in Tokens.Keys)
            {

                // board can request tokens before they're ready
                if (Tokens[key] == null)
                {
                    Log.Error($"Board.IsValidSwap() found missing token at {key}");
                    tokenSerializers.Remove(key);
                    continue;
                }

                // Serializers for known keys are re-initialized in place; only keys seen for the
                // first time get a new instance.
                if (!tokenSerializers.ContainsKey(key))
                {
                    tokenSerializers[key] = new TokenSerializer(Tokens[key]);
                } else {
                    tokenSerializers[key].Initialize(Tokens[key]);
                }
            }

            // switch the tokens in the serializer
            tokenSerializers[fromKey] = new TokenSerializer(Tokens[toKey]);
            // The two swapped keys get fresh serializers built from each other's tokens, so the
            // snapshot shows the board after the swap while Tokens itself is unchanged. Both keys
            // are indexed directly in Tokens, so both must be present there.
            tokenSerializers[toKey] = new TokenSerializer(Tokens[fromKey]);

            // determine if swap creates matches
            List<List<string>> matches = Matches(tokenSerializers);
            if (matches.Count > 0)
            {
                return BoardMove.Swap;
            }

            return BoardMove.None;
        }

        /// <summary>
        /// Clears and refills until the starting layout holds no ready-made matches, then checks
        /// that at least one move exists.
        /// </summary>
        protected override void CreateInitialLayout()
        {

            // call base to clear
            base.CreateInitialLayout();

            // clear any matches
            List<List<string>> matches = Matches(Tokens);
            while (matches.Count > 0)
            {
                Clear(matches);
                Fill(matches, false);
                matches = Matches(Tokens);
            }

            // check for stalemate
            if (Moves.Count < 1)
            {
                // With no available move the seed is cleared and the layout is rebuilt
                // recursively. This repeats until a layout with at least one move comes out.
                Level.Seed = string.Empty;
                CreateInitialLayout();
            }

        }

        #endregion

        #region Event handling methods

        /// <summary>
        /// Only the frame on which the primary button goes down triggers a raycast. Holding the
        /// button gets past the early return but raises nothing.
        /// </summary>
        protected override void HandleInput()
        {

            // detect inputs
            bool pressed = Input.GetMouseButtonDown(0);
            bool hold = false;

            if (!pressed)
            {
                hold = Input.GetMouseButton(0);
            }

            // no input
            if (!pressed && !hold)
            {
                return;
            }

            {

                int layerMask = 0;
                Token token = null;

                // pressed
                if (pressed)
                {

                    // layer mask
                    layerMask |= 1 << LayerMask.NameToLayer("Tokens");

                    // The ray is limited to the Tokens layer, so only token colliders can be hit.
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, layerMask))
                    {
                        token = hit.collider.GetComponent<Token>();
                        // Void tokens are ignored. Only tokens in the Ready or Moving state raise
                        // a touch-down event, which is flagged as a drag start with the current
                        // pointer position.
                        if (token != null && token.Kind != TokenKind.Void)
                        {

                            // move?
                            if (token.State == TokenState.Ready || token.State == TokenState.Moving)
                            {
                                Events.Raise(new TokenTouchDownEvent()
                                {
                                    Token = token,
                                    PointerLocation = Input.mousePosition,
                                    Drag = true
                                });
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
