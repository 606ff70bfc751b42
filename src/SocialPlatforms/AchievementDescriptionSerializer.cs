namespace BRIREVAN.SocialPlatforms
{
    using System;
    using UnityEngine;
    using UnityEngine.SocialPlatforms.Impl;

    /// <summary>
    /// Achievement description for serialization.
    /// </summary>
    [Serializable]
    public class AchievementDescriptionSerializer
    {
        /// <summary>
        /// Gets the achievement description to serialize.
        /// </summary>
        /// <value>The achievement description.</value>
        public AchievementDescription AchievementDescription()
        {
            // Builds a new AchievementDescription from the current field values on each call. The
            // arguments follow the constructor order: id, title, image, achieved, unachieved,
            // hidden, points. incremental and the badge sprites are not passed.
            return new AchievementDescription(
                id,
                title,
                image,
                achievedDesc,
                unAchievedDesc,
                hidden,
                points);
        }

        /// <summary>
        /// ID of the achievement. Serializable.
        /// </summary>
        public string id = string.Empty;

        /// <summary>
        /// Title of the achievement. Serializable.
        /// </summary>
        public string title = string.Empty;

        /// <summary>
        /// Whether the achievement is hidden. Serializable.
        /// </summary>
        public bool hidden = false;

        /// <summary>
        /// Achievement icon. Serializable.
        /// </summary>
        private Texture2D _image;

        /// <summary>
        /// Achievement icon. Serializable.
        /// </summary>
        /// <value>The image.</value>
        public Texture2D image
        {
            // Both accessors go through GetImage and SetImage to the private _image field.
            get { return GetImage(); }
            set { SetImage(value); }
        }

        /// <summary>
        /// Whether the achievement is incremental. Serializable.
        /// </summary>
        public bool incremental = false;

        /// <summary>
        /// The description for unachieved achievements. Serializable.
        /// </summary>
        public string unAchievedDesc = string.Empty;

        /// <summary>
        /// The description for achieved achievements. Serializable.
        /// </summary>
        public string achievedDesc = string.Empty;

        /// <summary>
        /// Replacement for Resources.Load(badgeIconName)
        /// Badge sprite.
        /// </summary>
        public Sprite badgeIconSprite;

        /// <summary>
        /// Replacement for Resources.Load(badgeIconNameUnearned)
        /// Badge sprite for an unearned achievement.
        /// </summary>
        public Sprite badgeIconSpriteUnearned;

        /// <summary>
        /// The amount of points the achievement is worth. Serializable.
        /// </summary>
        public int points = 100;

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <returns>The image.</returns>
        private Texture2D GetImage()
        {
            return _image;
        }

        /// <summary>
        /// SetImage.
        /// </summary>
        /// <param name="value">Value of image.</param>
        private void SetImage(Texture2D value)
        {
            _image = value;
        }

        #region Object

        public override string ToString()
        {
            // Only id and title are included, to keep log lines short.
            return string.Format("AchievementDescriptionSerializer: id={0}, title={1}", id, title);
        }

        #endregion
    }
}
