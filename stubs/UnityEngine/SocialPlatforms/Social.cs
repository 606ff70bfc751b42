// Stand-in for UnityEngine.Social (in namespace UnityEngine): forwards to the active social platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        /// <summary>The platform in use; until one is set, Unity's built-in local platform.</summary>
        public static ISocialPlatform Active
        {
            get => active ??= new Local();
            set => active = value;
        }

        /// <summary>Back to the built-in platform (the host's engine reset).</summary>
        internal static void Reset() => active = null;

        public static ILocalUser localUser => Active.localUser;
        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}
