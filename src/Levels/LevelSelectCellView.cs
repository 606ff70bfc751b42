/*
 * One row of the level select scroller. Reset blanks it, AssignData fills the caption, position
 * text, icon and star badges from a LevelMetadata, and OnPlay raises a load or play event for the
 * level it holds. Stars come from CampaignProgress flags for the given campaign and level.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.Campaigns;
using System.Collections.Generic;
using BRIREVAN.Scrollers;
using BRIREVAN.UI;
using TMPro;
using BRIREVAN.Commands;
using BRIREVAN.Events;

namespace BRIREVAN.Levels
{
    ///
    ///
    /// LevelSelectCellView : CellViewBase
    ///
    public class LevelSelectCellView
        : CellViewBase
    {
        public Text levelCount;
        public TMP_Text textCaption;
        public Text textLocked;
        public Image levelIcon;
        public GameObject starContainer;
        public Image stars1;
        public Image stars2;
        public Image stars3;
        public SelectableController buttonPlay;
        public LevelMetadata Metadata { get; set; }

        /// <summary>
        /// Returns the cell to an empty state with the default icon and a disabled play button;
        /// Metadata null also makes OnPlay do nothing. It hides all three stars, which AssignStars
        /// never does.
        /// </summary>
        public override void Reset()
        {
            Metadata = null;
            textCaption.text = string.Empty;
            textLocked.gameObject.SetActive(false);
            levelCount.text = string.Empty;
            levelIcon.sprite = LevelIcon.Icon();
            buttonPlay.Interactable = false;
            starContainer.SetActive(false);
            stars1.gameObject.SetActive(false);
            stars2.gameObject.SetActive(false);
            stars3.gameObject.SetActive(false);
        }

        public void AssignData(LevelMetadata level, List<LevelMetadata> levels, string campaignId)
        {
            Metadata = level;

            int levelCount = levels.Count;
            // IndexOf compares references, since LevelMetadata does not override Equals, so level
            // must be the very object in levels. The tenth of twelve shows 10/12, and an object
            // not in the list shows 0/12.
            int levelIndex = levels.IndexOf(level);
            int levelDisplayPosition = levelIndex + 1;

            this.levelCount.text = string.Format("{0}/{1}", levelDisplayPosition, levelCount);

            // A score of 12500 is shown as 12.5k after a bullseye glyph, inside TextMesh Pro alpha
            // and size tags; float ToString follows the current culture for the decimal separator.
            if (Metadata.DesignScore > 0)
            {
                textCaption.text = string.Format("{0} <alpha=#BF><size=90%>{1}{2}k</size>",
                        Metadata.Caption,
                        Glyphs.BullsEye,
                        (Metadata.DesignScore / 1000.0f).ToString());
            }
            else
            {
                textCaption.text = Metadata.Caption;
            }
            levelIcon.sprite = LevelIcon.Icon(Metadata);

            AssignStars(campaignId, level.Id);

            buttonPlay.Interactable = true;
        }

        public void OnPlay()
        {
            if (Metadata != null)
            {
                // Tutorials are replayed from their Recording, loaded as a resource; every other
                // kind starts play by level Id.
                if(Metadata.Kind == LevelKind.Tutorial)
                {
                    EventManager.Instance.Raise(new CommandPlayerLoadEvent() { Handled = false, LoadFromResource = true, Filename = Metadata.Recording });
                }
                else
                {
                    EventManager.Instance.Raise(new GamePlayCommandEvent() { Handled = false, ContentId = Metadata.Id });
                }
            }
        }

        //
        // badges
        //
        private void AssignStars(string campaignId, string levelId)
        {
            // Tutorials never show stars, nor do products without progress (Zen). Each star is
            // switched on by its own progress flag, independently of the others.
            if (Metadata.Kind != LevelKind.Tutorial && CampaignProgress.Instance != null && CampaignProgress.Instance.HasFlag(campaignId, levelId, CampaignProgressFlags.LevelStarted))
            {
                starContainer.SetActive(true);
                // Stars are only switched on here, so a reused cell relies on Reset having hidden
                // the stars of its previous level.
                if (CampaignProgress.Instance.HasFlag(campaignId, levelId, CampaignProgressFlags.PerfectLevel))
                {
                    stars3.gameObject.SetActive(true);
                }
                if (CampaignProgress.Instance.HasFlag(campaignId, levelId, CampaignProgressFlags.DesignScore))
                {
                    stars2.gameObject.SetActive(true);
                }
                if (CampaignProgress.Instance.HasFlag(campaignId, levelId, CampaignProgressFlags.LevelComplete))
                {
                    stars1.gameObject.SetActive(true);
                }
            }
            else
            {
                starContainer.SetActive(false);
            }
        }
    }
}
