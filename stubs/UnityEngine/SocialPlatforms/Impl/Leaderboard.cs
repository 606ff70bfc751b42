// Stand-in for UnityEngine.SocialPlatforms.Impl.Leaderboard and Score: plain holders of a board and its entries.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    /// <summary>
    /// loading here is a plain settable property, whereas Unity's asks the active platform's
    /// GetLoading; Unity's LoadScores and SetUserFilter are absent, so scores arrive only through
    /// SetScores.
    /// </summary>
    public class Leaderboard : ILeaderboard
    {
        IScore[] m_Scores = new IScore[0];
        string m_Title = "";

        public Leaderboard()
        {
            id = "Invalid";
            range = new Range(1, 10);
            userScope = UserScope.Global;
            timeScope = TimeScope.AllTime;
        }

        /// <summary>Set while scores are being fetched; a local board holds its scores, so it stays false.</summary>
        public bool loading { get; set; }
        public string id { get; set; }
        public UserScope userScope { get; set; }
        public Range range { get; set; }
        public TimeScope timeScope { get; set; }
        public IScore[] scores => m_Scores;
        public string title => m_Title;

        public void SetScores(IScore[] scores) => m_Scores = scores;
        public void SetTitle(string title) => m_Title = title;
        public override string ToString() => $"ID: '{id}' Title: '{title}' Scores: {scores.Length}";
    }

    public class Score : IScore
    {
        DateTime m_Date;
        string m_FormattedValue, m_UserID;
        int m_Rank;

        public Score(string leaderboardID, long value, string userID, DateTime date, string formattedValue, int rank)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            m_UserID = userID;
            m_Date = date;
            m_FormattedValue = formattedValue;
            m_Rank = rank;
        }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        public DateTime date => m_Date;
        public string formattedValue => m_FormattedValue;
        public string userID => m_UserID;
        public int rank => m_Rank;
        public override string ToString() => $"Rank: '{rank}' Value: '{value}' Category: '{leaderboardID}' PlayerID: '{userID}' Date: '{date}'";
    }
}
