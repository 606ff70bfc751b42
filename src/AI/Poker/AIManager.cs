using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using BRIREVAN.UI;
using BRIREVAN.Boards;
using BRIREVAN.Boards.Poker;
using BRIREVAN.Events;
using BRIREVAN.Players;
using Board = BRIREVAN.Boards.Poker.Board;

namespace BRIREVAN.AI.Poker {
    public class AIManager : BRIREVAN.AI.AIManager {
        #region Constructors
        public AIManager() : base() { }
        #endregion
        
        #region Methods
        /// <summary>
        /// Builds one PokerMove per swap the board reports, then plays the highest weighted one.
        /// The outer loop runs once, because thinking is set to false at its end.
        /// </summary>
        protected override IEnumerator Think(MoveStartEvent e, IPlayer player) {
            List<PokerMove> moves = new List<PokerMove>();
            Board board = (Board)Game.Controller;

            // Falls back to the event's current player when no player is given.
            if(player == null) {
                player = e.Campaign.Player;
            }
            thinking = true;
            while(thinking) {
                List<List<Coordinate>> swaps = board.Moves;
                if(swaps.Count > 0) {
                    // Yields a frame after each candidate and waits while a screen is open, so
                    // scoring is spread across frames and pauses behind menus. Stop() clears
                    // thinking, which ends this loop early.
                    foreach(List<Coordinate> swap in swaps) {
                        moves.Add(new PokerMove(board, player, swap.First(), swap.Last()));
                        if(thinking == false) {
                            break;
                        }
                        while(ScreenManager.IsOpen) {
                            yield return null;
                        }
                        yield return null;
                    }
                }
                if(moves.Count > 0) {
                    // OrderByDescending is a stable sort, so among equal weights the move that
                    // came first in board.Moves is played.
                    IOrderedEnumerable<PokerMove> orderedMoves = moves.OrderByDescending(delegate (PokerMove m) { return m.MoveWeight; });
                    foreach(PokerMove m in orderedMoves) { }

                    while(ScreenManager.IsOpen) {
                        yield return null;
                    }
                    // Waits for the whole move coroutine, so thinking stays true until the move
                    // command has been raised.
                    yield return StartCoroutine(Move(board, orderedMoves.First()));
                } else {
                    Log.Warning(string.Format("Poker.AIManager.Think() no moves found", new object[] {}));
                }
                thinking = false;
            }
        }

        /// <summary>
        /// Waits for the tokens to settle, then for every key to be released, then half a second,
        /// before the move is raised as a command event.
        /// </summary>
        protected virtual IEnumerator Move(Board board, PokerMove move) {
            yield return StartCoroutine(board.WaitForTokens(true));

            while(Input.anyKey) {
                yield return null;
            }
            yield return WaitFor.Seconds(0.5f);
            EventManager.Instance.Raise(new BoardMoveCommandEvent() {
                Handled = false,
                From = move.From,
                To = move.To
            });
        }
        #endregion
    }
}
