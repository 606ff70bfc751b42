namespace BRIREVAN.SocialPlatforms
{
    /// <summary>
    /// Defintes managers for sharing content from games.
    /// </summary>
    public interface IShareManager
	{
        /// <summary>
        /// Share the specified file, text and url.
        /// </summary>
        /// <param name="filename">Filename.</param>
        /// <param name="text">Text.</param>
        /// <param name="url">URL.</param>
        void Share(string filename, string text, string url = "");
    }
}
