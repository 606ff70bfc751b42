/*
 * Switches one player's score text to the highlight colour and shows the badge once a board target
 * score event for that player reaches the level's design score. Below that score, it restores the
 * normal colour and hides the badge.
 */
using BRIREVAN.Network;
using BRIREVAN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Players {
    public class PlayerTargetScore : BRIREVAN.Events.EventHandler {
        #region Inspector
        public ScoreText score;
        public TMP_Text badge;
        public string playerId = "P1";
        public Color targetScoreColor = new Color(0, 200f / 255, 230f / 255, 1f);
        #endregion
        #region Internal
        private Color normalScoreColor = new Color(80f / 255, 80f / 255, 80f / 255, 1f);

        /// <summary>
        /// Captures the text colour at enable, replacing the field's initial value, unless it is
        /// the highlight. The colour set in the inspector is what gets restored.
        /// </summary>
        protected override void OnEnable() {
            base.OnEnable();
            if (score.Text.color != targetScoreColor) {
                normalScoreColor = score.Text.color;
            }
        }

        public override void SubscribeEvents() {
            Events.AddListener<Events.BoardTargetScoreEvent>(OnBoardTargetScore);
        }

        public override void UnsubscribeEvents() {
            Events.RemoveListener<Events.BoardTargetScoreEvent>(OnBoardTargetScore);
        }

        /// <summary>
        /// Events for other player ids are ignored.
        /// </summary>
        protected virtual void OnBoardTargetScore(Events.BoardTargetScoreEvent e) {
            if (e.Player.Id == playerId) {
                // A design score of 0 or less never highlights. Example: with DesignScore 1000, a
                // score of 1000 or more highlights, and 999 restores the normal colour.
                if (e.Score >= Game.Campaign.Level.DesignScore && Game.Campaign.Level.DesignScore > 0) {
                    score.Text.color = targetScoreColor;
                    badge.gameObject.SetActive(true);
                } else {
                    score.Text.color = normalScoreColor;
                    badge.gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }
}
