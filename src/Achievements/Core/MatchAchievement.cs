using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Achievements.Core {
    public class MatchAchievement : AchievementHandler {
        #region Fields
        public int matchesToMake = 5;
        #endregion

        #region Methods
        public override void SubscribeEvents() {
            base.SubscribeEvents();

            this.Events.AddListener<BoardMatchEvent>(OnBoardMatch);
        }

        public override void UnsubscribeEvents() {
            base.UnsubscribeEvents();

            this.Events.RemoveListener<BoardMatchEvent>(OnBoardMatch);
        }

        private void OnBoardMatch(BoardMatchEvent e) {
            // Each match adds 100/matchesToMake percent. With the default of 5, three matches in
            // one event add 60. A matchesToMake of 0 gives infinity, which completes the
            // achievement at once.
            double percent = ((double)e.Matches.Count / (double)matchesToMake) * 100.0;

            Achievements.IncrementAchievement(description.id, percent);
        }
        #endregion
    }
}
