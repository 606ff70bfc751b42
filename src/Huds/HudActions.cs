/*
 * Drives the HUD's level-up overlay from game and board state events. The overlay opens on a
 * LevelUp game state, or on a GameOver or LevelingUp board state when this product's code is in
 * productCodes. Opening it shows the level-up panel, removes the menu panel and starts a coroutine
 * that reveals the level badge stars one after another, raising localized tips about the score.
 * The coroutine reads the campaign's players and CampaignProgress flags, so both must already be
 * set when the state event arrives.
 */
using UnityEngine;
using System.Collections;
using BRIREVAN.Events;
using BRIREVAN.Boards;
using BRIREVAN.Levels;
using BRIREVAN.Campaigns;
using BRIREVAN.Tips;
using Newtonsoft.Json;
using BRIREVAN.Tokens;
using BRIREVAN.Localization;
using System.Linq;
using BRIREVAN.Players;
using BRIREVAN.Products;
using BRIREVAN.Extensions;

namespace BRIREVAN.Huds
{
    public class HudActions : EventHandler
    {
        #region Inspector
        /// <summary>
        /// Mask of products for which board end states open the level-up panel; OnBoardState checks
        /// it against Product.ProductCode.
        /// </summary>
        [BitMask(typeof(ProductCode))]
        public ProductCode productCodes;
        public LevelBadge levelBadge;
        public GameObject menuPanel;
        public GameObject levelUpPanel;
        #endregion
        #region properties
        /// <summary>
        /// A direct cast, so reading it throws if Game.Controller does not implement IBoard.
        /// </summary>
        public BRIREVAN.Boards.IBoard Board { get { return (BRIREVAN.Boards.IBoard)Game.Controller; } }
        public CampaignProgress CampaignProgress { get { return CampaignProgress.Instance; } }
        #endregion

        #region BrirevanManager
        public override void SubscribeEvents()
        {
     
            Events.AddListener<GameStateEvent>(OnGameState);
            Events.AddListener<BoardStateEvent>(OnBoardState);
        }

        public override void UnsubscribeEvents()
        {
        
            Events.RemoveListener<GameStateEvent>(OnGameState);
            Events.RemoveListener<BoardStateEvent>(OnBoardState);
        }
        #endregion
        #region protected methods
        protected void ToggleLevelUpPanel(bool show)
        {
            // Outside Normal mode nothing happens: no animation and no panel change.
            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this))
                return;
         
           
            if (show)
            {
                StartCoroutine(AnimateLevelUp());
            }
            if (levelUpPanel != null)
            {
                // SetActive is called only when the panel's state differs from the request.
                if (levelUpPanel.activeSelf != show)
                    levelUpPanel.SetActive(show);
                // The menu is destroyed only when showing and only if a level-up panel is
                // assigned. Once destroyed, Unity's null check treats menuPanel as null, so later
                // calls skip this step.
                if (menuPanel != null)
                {
                    if (show)
                    {
                        DestroyImmediate(menuPanel.gameObject);
                    }
                }
            }
        }
        #endregion
        #region abstract methods
        protected virtual void OnGameState(GameStateEvent e)
        {
            switch (e.State)
            {
                case GameState.New:
                    break;
                case GameState.Ready:
                    break;
                case GameState.LevelUp:
                    ToggleLevelUpPanel(true);
                    break;
                case GameState.NewLevel:
                    break;
                case GameState.GameOver:
                    break;
            }
        }
      
        protected virtual void OnBoardState(BoardStateEvent e)
        {
            switch (e.State)
            {
               
                case BoardState.GameOver:
                case BoardState.LevelingUp:
                    // HasFlag is true only when every bit of the current product code is also set
                    // in productCodes.
                    bool productCodeMatches = productCodes.HasFlag(Product.ProductCode);
                    if (productCodeMatches)
                    {
                        ToggleLevelUpPanel(true);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        protected virtual IEnumerator AnimateLevelUp()
        {
            //determine if human player won the level
            bool humanWon = true;
            // Compares the first and last campaign players; a tie counts as not won. If the lookup
            // throws, for example because First fails on an empty player list, humanWon stays true
            // and the badge is shown.
            try
            {
                {
                    IPlayer PlayerHuman = Game.Campaign.Players.First();
                    IPlayer PlayerJugo = Game.Campaign.Players.Last();
                    if (PlayerHuman.Score <= PlayerJugo.Score)
                    {
                        humanWon = false;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            levelBadge.gameObject.SetActive(humanWon);
            // Without campaign progress the badge is shown or hidden, but no star animates.
            if (CampaignProgress == null) yield break;

            // All three stars wait for star1's animation length, so the first star paces the whole
            // reveal.
            float durationStars = levelBadge.star1.animationDuration;
            if (CampaignProgress.Current.HasFlag(CampaignProgressFlags.LevelComplete))
            {
                levelBadge.star1.On = true;
                yield return WaitFor.Seconds(durationStars);

                // A completed level that missed the design score gets a tip saying so, raised
                // after star1's wait.
                if (!CampaignProgress.Current.HasFlag(CampaignProgressFlags.DesignScore))
                {
                    string message = LocalizedTextIO.Text(LocalizationKey.LevelUpHuman, "Target score not met.").Text;
                    var tip = new Tip { Text = message };
                    this.Events.Raise(new TipDisplayCommandEvent {Handled = true, Tip = tip });
                }
            }
            // Checked apart from LevelComplete, so star2 and star3 can light even when star1 does
            // not. Their tips are raised before each wait, whereas the missed-score tip comes
            // after one.
            if (CampaignProgress.Current.HasFlag(CampaignProgressFlags.DesignScore))
            {
                levelBadge.star2.On = true;
                string message = LocalizedTextIO.Text(LocalizationKey.LevelUpTargetScore, "Target Score!").Text;
                var tip = new Tip { Text = message };
                this.Events.Raise(new TipDisplayCommandEvent { Handled = true, Tip = tip });
                yield return WaitFor.Seconds(durationStars);
            }
            if (CampaignProgress.Current.HasFlag(CampaignProgressFlags.PerfectLevel))
            {
                levelBadge.star3.On = true;
                string message = LocalizedTextIO.Text(LocalizationKey.LevelUpPerfectGame, "Perfect Game!").Text;
                var tip = new Tip { Text = message };
                this.Events.Raise(new TipDisplayCommandEvent { Handled = true, Tip = tip });
                yield return WaitFor.Seconds(durationStars);
            }
        }
    }
}
