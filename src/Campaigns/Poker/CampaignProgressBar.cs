/*
 * Replaces the level-based bar with one counted in poker hands drawn from the level's shuffle bag.
 * On Ready and NewLevel it lights the hands already played; on each BoardHandEvent it lights one
 * more, counting the hand just dealt.
 */
using BRIREVAN.Events;
using BRIREVAN.Events.Poker;
using BRIREVAN.Events.UI;
using BRIREVAN.Levels;
using BRIREVAN.UI;

using System;

namespace BRIREVAN.Campaigns.Poker {
    public class CampaignProgressBar : BRIREVAN.Campaigns.CampaignProgressBar {

        public CampaignProgressBar() {
        }

        public override void SubscribeEvents() {
            base.SubscribeEvents();
            Events.AddListener<BoardHandEvent>(OnBoardHand);
        }

        public override void UnsubscribeEvents() {
            base.UnsubscribeEvents();
            Events.RemoveListener<BoardHandEvent>(OnBoardHand);
        }

        private void OnBoardHand(BoardHandEvent e) {
            EventManager.Instance.Raise(new ProgressBarUpdateEvent() {
                Sender = this,
                Id = ProgressBarId.CampaignProgress,
                SegmentCount = HandsInFullBag(),
                SegmentsOn = HandsPlayedFromBag() + 1
            });
        }

        protected override void UpdateProgressBar() {
            EventManager.Instance.Raise(new ProgressBarUpdateEvent() {
                Sender = this,
                Id = ProgressBarId.CampaignProgress,
                SegmentCount = HandsInFullBag(),
                SegmentsOn = HandsPlayedFromBag()
            });
        }

        // Cards 52
        // Reserve 4
        // Holes 6
        // Board 5
        private int HandsInFullBag() {
            // The full bag's count minus 48 is divided by 5 and rounded; for example, a full bag
            // of 58 cards gives (58 - 48) / 5 = 2 hands.
            return (int)Math.Round((Level.ShuffleBag.fullBag.Count - 48) / 5.0);
        }

        private int HandsInBag() {
            // Cards still in the bag divided by 5 and rounded; for example, 7 cards left gives
            // round(1.4) = 1 hand.
            return (int)Math.Round(Level.ShuffleBag.contents.Count / 5.0);
        }

        private int HandsPlayedFromBag() {
            // For example, 2 hands in the full bag and 1 remaining gives 1 lit segment here, and 2
            // in OnBoardHand.
            return HandsInFullBag() - HandsInBag();
        }

    }
}
