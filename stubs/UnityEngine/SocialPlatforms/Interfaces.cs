// Stand-in for the UnityEngine.SocialPlatforms interfaces and enums (ISocialPlatform, ILocalUser, IUserProfile, IAchievement, IAchievementDescription, ILeaderboard, IScore, Range, TimeScope, UserScope).
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>What a social platform offers; BRIREVAN.SocialPlatforms.LocalSocialPlatform implements it.</summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
        void LoadFriends(ILocalUser user, Action<bool> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        bool GetLoading(ILeaderboard board);
    }

    /// <summary>
    /// These interfaces declare only a few members each, unlike Unity's; for example, Unity's
    /// IUserProfile also has userName, its IAchievement has percentCompleted and completed, and its
    /// IScore has value and rank.
    /// </summary>
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; set; }
    }

    public interface IAchievementDescription { }

    public interface ILeaderboard
    {
        bool loading { get; }
        string id { get; set; }
    }

    public interface IScore { }

    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }

    /// <summary>A span of leaderboard ranks: from (1-based) and count.</summary>
    public struct Range
    {
        public int from;
        public int count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }
}
