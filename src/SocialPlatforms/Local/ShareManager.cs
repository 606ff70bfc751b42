using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using BRIREVAN.Localization;

namespace BRIREVAN.SocialPlatforms.Local
{
    /// <summary>
    /// Share Manager (cross platform sharing) implementation for the Local platform.
    /// </summary>
    public class ShareManager : BRIREVAN.SocialPlatforms.ShareManager
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="gameObject">The GameObject that is handling this ShareManager.</param>
        public ShareManager(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        /// <summary>
        /// Share short text (for some platforms) or an image (for some platforms) along with a hyperlink (for some platforms).
        /// </summary>
        /// <param name="text">Some text to share to the platform, or some text that provides an alt name for the image on platforms that only support images.</param>
        /// <param name="url">Hyperlink to share to the platform.</param>
        public override void Share(string filename, string text, string url = "")
        {
            // Opens the site's tweet intent page in the browser. The text and the language code
            // are URL-escaped, so spaces, '&' or '#' in them cannot break the query string.
            Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text) + "&lang=" + WWW.EscapeURL(LocalizationManager.LanguageCode.ToString()));
        }
    }
}
