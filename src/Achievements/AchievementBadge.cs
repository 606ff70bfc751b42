using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Localization;

namespace BRIREVAN.Achievements {
    public class AchievementBadge : BehaviourBase {
        #region Fields
        public Image spriteImage;
        public Sprite spriteHidden;

        public TMP_Text title;
        public TMP_Text description;
        public TMP_Text percentCompleted;
        
        private AchievementHandler achievementHandler;
        #endregion

        #region Properties
        public AchievementHandler AchievementHandler {
            get { return GetAchievementHandler(); }
            set { SetAchievementHandler(value); }
        }
        #endregion

        #region Methods
        #region Utilites
        /// <summary>
        /// Logs an error and leaves the icon unchanged if either the image or the sprite is
        /// missing.
        /// </summary>
        public void AssignBadgeIcon(Sprite sprite, Vector3 scale) {
            if(spriteImage != null) {
                if(sprite != null) {
                    spriteImage.sprite = sprite;
                    spriteImage.transform.localScale = scale;
                } else {
                    Log.Error(string.Format("AchievementBadge.AssignBadgeIcon() badgeIcon is null", new object[] {}));
                }
            } else {
                Log.Error(string.Format("AchievementBadge.AssignBadgeIcon() spriteImage not assigned", new object[] {}));
            }
        }
        #endregion

        private AchievementHandler GetAchievementHandler() { return achievementHandler; }
        /// <summary>
        /// Setting the handler fills the whole badge. A hidden achievement takes priority, then a
        /// completed one, then one still in progress.
        /// </summary>
        private void SetAchievementHandler(AchievementHandler value) {
            achievementHandler = value;

            if(achievementHandler != null) {
                string percentCompleted = string.Empty;

                // Only incremental achievements that are not yet complete get a percentage.
                // PercentCompleted is stored on a 0 to 100 scale, so 45 becomes 0.45 and the P0
                // format shows it as "45 %".
                if(achievementHandler.description.incremental && !achievementHandler.Completed) {
                    percentCompleted = string.Format("{0:P0}", 
                                                     (achievementHandler.PercentCompleted / 100.0));
                }
                this.percentCompleted.text = percentCompleted;
                // The percentage text is filled in but left inactive.
                this.percentCompleted.gameObject.SetActive(false);

                title.text = achievementHandler.description.title;

                Sprite sprite = achievementHandler.description.badgeIconSprite;
                Vector3 scale = Vector3.one;

                if(achievementHandler.Hidden) {
                    sprite = spriteHidden;
                    title.text = LocalizedTextIO.Text(LocalizationKey.AchievementHiddenTitle, "Hidden").Text;
                    description.text = LocalizedTextIO.Text(LocalizationKey.AchievementHiddenDescription,"Keep playing to discover").Text;
                    // The hidden placeholder sprite is shown at 80 percent of full size.
                    scale = new Vector3(0.8f, 0.8f, 0.8f);
                } else if(achievementHandler.Completed) {
                    description.text = achievementHandler.description.achievedDesc;
                } else {
                    description.text = achievementHandler.description.unAchievedDesc;
                    sprite = achievementHandler.description.badgeIconSpriteUnearned;
                }
                // When the chosen sprite is null, the prefab's existing icon stays in place.
                if(sprite != null) {
                    AssignBadgeIcon(sprite, scale);
                }
                // Completed badges have their title, description and icon faded to full opacity,
                // with a duration of zero.
                if(achievementHandler.Completed) {
                    StartCoroutine(title.FadeTo(1.0f, 0.0f));
                    StartCoroutine(description.FadeTo(1.0f, 0.0f));
                    if(spriteImage != null) {
                        StartCoroutine(spriteImage.FadeTo(1.0f, 0.0f));
                    } else {
                        Log.Error(string.Format("AchievementBadge.SetAchievementHandler() badgeIcon is null", new object[] {}));
                    }
                }
            }
        }
        #endregion
    }
}
