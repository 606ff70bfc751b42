/*
 * Drives the campaign progress bar from game state: on Ready and NewLevel it raises a
 * ProgressBarUpdateEvent whose segment count is the number of levels in the current campaign and
 * whose lit segments equal the current level's Number. Subclasses override UpdateProgressBar to
 * count segments another way.
 */
using UnityEngine;

using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.UI;
using BRIREVAN.Levels;

namespace BRIREVAN.Campaigns {
    public class CampaignProgressBar : BRIREVAN.Events.EventHandler {
        public CampaignProgressBar() {
        }

        public ILevel Level {
            get {
                // Reads the level from Game.Campaign on each access rather than holding it, so it
                // follows level changes.
                return Game.Campaign.Level;
            }
        }

        public override void SubscribeEvents() {
            Events.AddListener<GameStateEvent>(OnGameState);
        }

        public override void UnsubscribeEvents() {
            Events.RemoveListener<GameStateEvent>(OnGameState);
        }

        protected virtual void OnGameState(GameStateEvent e) {
            switch (e.State) {
                case GameState.Ready:
                case GameState.NewLevel:
                    UpdateProgressBar();
                    break;
            }
        }

        protected virtual void UpdateProgressBar() {
            EventManager.Instance.Raise(new ProgressBarUpdateEvent() {
                Sender = this,
                Id = ProgressBarId.CampaignProgress,
                SegmentCount = Game.Campaign.Levels.Count,
                SegmentsOn = Game.Campaign.Level.Number
            });
        }
    }
}
