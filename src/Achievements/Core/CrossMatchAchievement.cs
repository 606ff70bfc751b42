using System.Collections.Generic;
using UnityEngine;
using BRIREVAN.Boards;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Achievements.Core {
    /// <summary>
    /// Counts toward the achievement only when one board match event contains at least one
    /// File-axis match and at least one match on another axis.
    /// </summary>
    public class CrossMatchAchievement : AchievementHandler {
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
            int vertical = 0;
            int horizontal = 0;

            foreach(List<string> tokens in e.Matches) {
                if(e.Board.MatchAxis(tokens) == BoardAxis.File) {
                    vertical++;
                } else {
                    horizontal++;
                }
            }
            // Both counts must be nonzero. Then every match in the event counts. With 2 matches
            // and matchesToMake 5, that adds 40 percent.
            if(horizontal * vertical > 0) {
                double percent = ((double)e.Matches.Count / (double)matchesToMake) * 100.0;

                Achievements.IncrementAchievement(description.id, percent);
            }
        }
        #endregion
    }
}
