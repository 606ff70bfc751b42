using UnityEngine;

namespace BRIREVAN.SocialPlatforms
{
    /// <summary>
    /// Generic inidividual share manager. This allows users to share standard text with users.
    /// </summary>
    public abstract class ShareManager : IShareManager
    {
        /// <summary>
        /// External GameObject field that is used to connect this ShareManager to a GameObject.
        /// </summary>
        protected GameObject gameObject;

        /// <summary>
        /// Each platform implements this. url defaults to empty, so callers may leave it out.
        /// </summary>
        public abstract void Share(string filename, string text, string url = "");
    }
}
