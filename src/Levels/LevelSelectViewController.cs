/*
 * Drives the level select screen. Four toggles choose a LevelKind, and each choice rebuilds Levels
 * from the current campaign's metadata, keeping only levels of that kind, then reloads the
 * scroller, whose cells are filled by GetCellView. Initialize picks the starting kind and level
 * from the level being played. State moves to Fetching when a toggle is chosen and to Ready once
 * the list is rebuilt, and the toggle handlers do nothing while State is Loading.
 */
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json;
using BRIREVAN.Campaigns;
using BRIREVAN.Localization;
using BRIREVAN.Products;
using BRIREVAN.Scrollers;
using BRIREVAN.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Levels
{
    public class LevelSelectViewController
        : ViewControllerBase
    {
        public Toggle checkboxTutorial;
        public Toggle checkboxCampaign;
        public Toggle checkboxDaily;
        public Toggle checkboxWorkshop;
        public TextMeshProUGUI textLevelKindDescription;

        /// <summary>
        /// Falls back to the fixed id C1, with a warning, when no game or campaign is set.
        /// </summary>
        public string CampaignId
        {
            get
            {
                if(Game != null && Game.Campaign != null)
                {
                    return Game.Campaign.Id;
                }
                Log.Warning(string.Format("LevelSelectViewController.CampaignId() returning fixed CampaignId 'C1'. This should only happen when run in the IDE."));
                return "C1";
            }
        }
        public List<LevelMetadata> Levels { get; set;}
        public LevelKind LevelKind { get; set; }
        public string LevelId { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Hidden on every enable, even when the current level is a workshop level and
            // Initialize turns this toggle on.
            checkboxWorkshop.gameObject.SetActive(false);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Levels must exist before AssignLevels, because Clear calls Levels.Clear.
            Levels = new List<LevelMetadata>();

            // figure out the levelKind and levelId
            if(Game.Campaign != null)
            {
                LevelKind = Game.Campaign.Level.Kind;
                LevelId = Game.Campaign.Level.Id;
            }
            else
            {
                LevelKind = LevelKind.Campaign;
            }

            // The toggle matching the current kind is turned on. Tutorial, Daily and Workshop each
            // have their own toggle, and every other kind maps to Campaign.
            switch (LevelKind)
            {
                case LevelKind.Tutorial: { checkboxTutorial.isOn = true; }break;
                case LevelKind.Daily: { checkboxDaily.isOn = true; } break;
                case LevelKind.Workshop: { checkboxWorkshop.isOn = true; } break;
                default: { checkboxCampaign.isOn = true; } break;
            }

            // AssignLevels is also called directly, so the list is built here whether or not a
            // toggle handler runs.
            AssignLevels();
            State = ViewControllerState.Ready;
        }

        protected override void Refresh()
        {
            base.Refresh();
        }

        #region Event Handling

        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
        }

        #endregion

        /// <summary>
        /// Actions 3 and 4 switch the list to Campaign and Daily by turning on the matching toggle.
        /// </summary>
        protected override void OnAction3()
        {
            base.OnAction3();
            checkboxCampaign.isOn = true;
        }

        protected override void OnAction4()
        {
            base.OnAction4();
            checkboxDaily.isOn = true;
        }

        // 
        // Buttons
        // 
        public void OnLevelKindTutorial(Toggle sender)
        {
            // Changes are ignored while the view is still Loading. A toggle turning off also
            // arrives here, but only the one turning on updates the description, kind and list;
            // the three handlers below follow the same pattern.
            if (State == ViewControllerState.Loading)
            {
                return;
            }

            if (sender.isOn)
            {
                textLevelKindDescription.text = LocalizedTextIO.Text(LocalizationKey.LevelKindDescriptionTutorial, "how to play").Text;
                LevelKind = LevelKind.Tutorial;
                NoDataURL = null;
                State = ViewControllerState.Fetching;
                AssignLevels();
            }
        }

        public void OnLevelKindCampaign(Toggle sender)
        {
            if (State == ViewControllerState.Loading)
            {
                return;
            }

            if (sender.isOn)
            {
                textLevelKindDescription.text = LocalizedTextIO.Text(LocalizationKey.LevelKindDescriptionCampaign, "handcrafted puzzles").Text;
                LevelKind = LevelKind.Campaign;
                NoDataURL = null;
                State = ViewControllerState.Fetching;
                AssignLevels();
            }
        }

        public void OnLevelKindDaily(Toggle sender)
        {
            if (State == ViewControllerState.Loading)
            {
                return;
            }

            if (sender.isOn)
            {
                textLevelKindDescription.text = LocalizedTextIO.Text(LocalizationKey.LevelKindDescriptionDaily, "freshly randomized each day").Text;
                LevelKind = LevelKind.Daily;
                NoDataURL = null;
                State = ViewControllerState.Fetching;
                AssignLevels();
            }
        }

        public void OnLevelKindWorkshop(Toggle sender)
        {
            if (State == ViewControllerState.Loading)
            {
                return;
            }

            if (sender.isOn)
            {
                textLevelKindDescription.text = LocalizedTextIO.Text(LocalizationKey.LevelKindDescriptionCustom, "ubuild 'em TM custom levels").Text;
                LevelKind = LevelKind.Workshop;
                // Only the workshop kind sets NoDataURL, here to the product's level editor
                // address; the other kinds clear it.
                NoDataURL = Product.Instance.ProductSettings.urlLevelEditor;
                State = ViewControllerState.Fetching;
                AssignLevels();
            }
        }

        /// <summary>
        /// Rebuilds Levels from scratch for the current LevelKind, then selects the current level
        /// if it is in the list and the first level otherwise.
        /// </summary>
        protected void AssignLevels()
        {
            Clear();
            int index = 0;

            
            CampaignMetadata campaign = CampaignFactory.CampaignMetadata(CampaignId);
            if (campaign != null)
            {
                int i = 0;
                foreach (LevelMetadata level in campaign.Levels)
                {
                    if (level.Kind == LevelKind)
                    {
                        // Each level is copied by a compact serialize and deserialize, so the
                        // cells work on copies that keep the same Id and share no objects with the
                        // campaign metadata.
                        Levels.Add(new LevelMetadata(level.Serialize(false)));
                        if (!string.IsNullOrEmpty(LevelId) && level.Id == LevelId)
                        {
                            // i counts only levels of the chosen kind, so index is a position in
                            // Levels. In a campaign listing T1, C1, C2, C3, with kind Campaign and
                            // LevelId equal to C3's Id, index becomes 2.
                            index = i;
                        }
                        ++i;
                    }
                }
                // ReloadData asks GetNumberOfCells and GetCellView for the new contents before
                // State becomes Ready.
                scroller.ReloadData();
                State = ViewControllerState.Ready;
                // start the user out on the current level, otherwise the first level in the list
                if (scroller.NumberOfCells > 0 && index < scroller.NumberOfCells)
                {
                    SelectIndex(index);
                }
            }
            else
            {
                // When no campaign metadata is found, only this error is logged; the list stays
                // empty and State keeps the value the caller set.
                Log.Error(string.Format("LevelSelectViewController.AssignLevels() failed to load metadata"));
            }
        }

        /// <summary>
        /// Empties both the list and the scroller, so a later failure shows no stale cells.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            Levels.Clear();
            scroller.ReloadData();
        }

        #region EnhancedScroller Handlers

        public override int GetNumberOfCells(EnhancedScroller scroller)
        {
            if (Levels == null)
            {
                return 0;
            }
            return Levels.Count;
        }

        /// <summary>
        /// Cells come from scroller.GetCellView with cellViewPrefab, so a cell may be reused.
        /// AssignData gets the whole Levels list to print the position out of the total.
        /// </summary>
        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            LevelSelectCellView cell = scroller.GetCellView(cellViewPrefab) as LevelSelectCellView;
            LevelMetadata metadata = Levels[dataIndex];
            cell.AssignData(metadata, Levels, CampaignId);
            return cell;
        }
        #endregion
    }
}
