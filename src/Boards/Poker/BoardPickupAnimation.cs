using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Tokens;
using BRIREVAN.Tokens.Poker;

namespace BRIREVAN.Boards.Poker {
    /// <summary>
    /// Board pickup animation on the poker board
    /// </summary>
    public class BoardPickupAnimation : Boards.BoardPickupAnimation {

        public BoardPickupAnimation() : base() {

        }

        protected override void OnBoardPickup(BoardPickupEvent e) {
            base.OnBoardPickup(e);

            //  only tokens that are selected should have a visual change
            if (string.IsNullOrEmpty(e.Token.Owner)) {
                var board = (Board)e.Board;
                board.ConfigureTokenFor(e.Token, Game.Campaign.Player);
            }
        }

        protected override void OnBoardRelease(BoardReleaseEvent e) {

            //  only tokens that are selected should have a visual change
            if (string.IsNullOrEmpty(e.Token.Owner)) {
                // The tint is reset before the base release runs, and only if the card was not
                // claimed during the move.
                var board = (Board)e.Board;
                board.ConfigureTokenFor(e.Token, null);
            }

            base.OnBoardRelease(e);
        }
    }

}
