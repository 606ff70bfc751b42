using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

namespace BRIREVAN.SocialPlatforms.Android
{
	/// <summary>
	/// Share Manager (cross platform sharing) implementation for the Android native platform.
	/// </summary>
	public class ShareManager : BRIREVAN.SocialPlatforms.ShareManager
	{
		/// <summary>
		/// Constructor. 
		/// </summary>
        /// <param name="gameObject">The GameObject that is handling this ShareManager.</param>
        public ShareManager(GameObject gameObject)
        {
            // Keeps the handling GameObject in the protected base field, where every platform's
            // ShareManager holds it.
            this.gameObject = gameObject;
        }

		/// <summary>
		/// Share short text (for some platforms) or an image (for some platforms) along with a hyperlink (for some platforms).
		/// </summary>
		/// <param name="text">Some text to share to the platform, or some text that provides an alt name for the image on platforms that only support images.</param>
		/// <param name="url">Hyperlink to share to the platform.</param>
		public override void Share(string filename, string text, string url = "")
		{
        }
    }
}
