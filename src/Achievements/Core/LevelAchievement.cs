using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Achievements.Core {
    public class LevelAchievement : AchievementHandler {
        #region Fields
        public int finishLevelNumber = 5;
        public string campaignId = "C1";
        #endregion

        #region Methods
        public override void SubscribeEvents() {
            base.SubscribeEvents();

            this.Events.AddListener<BoardLevelUpEvent>(OnBoardLevelUp);
        }
        public override void UnsubscribeEvents() {
            base.UnsubscribeEvents();

            this.Events.RemoveListener<BoardLevelUpEvent>(OnBoardLevelUp);
        }

        protected virtual void OnBoardLevelUp(BoardLevelUpEvent e) {
            if(e.Campaign.Id == campaignId) {
                int levelNumber = e.Level.Number;
                
                // Any level-up to finishLevelNumber or higher in the configured campaign unlocks
                // the achievement. Repeated unlocks are ignored by the manager.
                if(levelNumber >= finishLevelNumber) {
                    Achievements.UnlockAchievement(description.id);
                }
            }
        }
        #endregion
    }
}
