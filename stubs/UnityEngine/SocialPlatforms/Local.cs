// Stand-in for UnityEngine.SocialPlatforms.Local, Unity's default platform: an in-memory user, achievements and scores.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform
    {
        LocalUser user;
        readonly List<Achievement> achievements = new List<Achievement>();
        readonly List<Score> scores = new List<Score>();

        public ILocalUser localUser => user ??= new LocalUser();

        /// <summary>Signs the user in at once as "Local User".</summary>
        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            var u = (LocalUser)user;
            u.SetAuthenticated(true);
            u.SetUserName("Local User");
            u.SetUserID("0");
            u.SetUnderage(false);
            callback?.Invoke(true);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) =>
            callback?.Invoke(userIDs.Contains(localUser.id) ? new IUserProfile[] { localUser } : new IUserProfile[0]);

        public void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            ((LocalUser)user).SetFriends(new IUserProfile[0]);
            callback?.Invoke(user.authenticated);
        }

        /// <summary>
        /// Any achievement ID is accepted and added on its first report, whereas Unity's local
        /// platform logs an error and reports false for an ID with no matching achievement
        /// description.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!localUser.authenticated) { callback?.Invoke(false); return; }
            var a = achievements.Find(x => x.id == achievementID);
            if (a == null) achievements.Add(a = new Achievement(achievementID, 0.0));
            a.percentCompleted = progress;
            a.SetCompleted(progress >= 100.0);
            a.SetLastReportedDate(DateTime.Now);
            callback?.Invoke(true);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => callback?.Invoke(new IAchievementDescription[0]);
        public void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(achievements.ToArray());
        public IAchievement CreateAchievement() => new Achievement();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!localUser.authenticated) { callback?.Invoke(false); return; }
            scores.Add(new Score(board, score, localUser.id, DateTime.Now, score + " points", 0));
            callback?.Invoke(true);
        }

        /// <summary>The board's scores, highest first, ranked from 1.</summary>
        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            var list = scores.Where(s => s.leaderboardID == leaderboardID).OrderByDescending(s => s.value)
                .Select((s, i) => (IScore)new Score(s.leaderboardID, s.value, s.userID, s.date, s.formattedValue, i + 1)).ToArray();
            callback?.Invoke(list);
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            LoadScores(board.id, list => ((Leaderboard)board).SetScores(list));
            callback?.Invoke(true);
        }

        public ILeaderboard CreateLeaderboard() => new Leaderboard();
        public bool GetLoading(ILeaderboard board) => false;
        public void ShowAchievementsUI() => Debug.Log("ShowAchievementsUI not implemented");
        public void ShowLeaderboardUI() => Debug.Log("ShowLeaderboardUI not implemented");
    }
}
