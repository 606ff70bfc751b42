using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BRIREVAN.SocialPlatforms.IOS
{
    /// <summary>
    /// Resets the achievements kept by the active social platform (Game Center on iOS).
    /// </summary>
    public static class AchievementReporter
    {
        /// <summary>
        /// Reports 0 % for every achievement the platform holds.
        /// </summary>
        public static void ResetAchievements()
        {
            Social.LoadAchievements(achievements =>
            {
                foreach (IAchievement achievement in achievements)
                {
                    Social.ReportProgress(achievement.id, 0.0, success =>
                    {
                        if (!success)
                        {
                            Log.Error(string.Format("AchievementReporter.ResetAchievements() failed for achievement.id={0}", achievement.id));
                        }
                    });
                }
            });
        }
    }
}
