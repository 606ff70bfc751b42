namespace BRIREVAN
{
    /// <summary>
    /// Defines the social platforms that hold achievements and leaderboards.
    /// </summary>
    public enum SocialPlatform
    {
        /// <summary>
        /// Unity's default platform, zero so that an unset platform is never taken for Local.
        /// </summary>
        Unity = 0,
        Local,
        Steamworks,
        GameCenter,
        GooglePlayGames
    }
}
