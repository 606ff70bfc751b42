using System;

namespace BRIREVAN.Campaigns
{
    /// <summary>
    /// What a player has achieved on a level; flags are ORed together and saved per level.
    /// </summary>
    [Flags]
    public enum CampaignProgressFlags
    {
        None = 0,
        LevelStarted = 1,
        /// <summary>
        /// First star.
        /// </summary>
        LevelComplete = 2,
        /// <summary>
        /// Second star: the level's design score was reached.
        /// </summary>
        DesignScore = 4,
        /// <summary>
        /// Third star.
        /// </summary>
        PerfectLevel = 8
    }
}
