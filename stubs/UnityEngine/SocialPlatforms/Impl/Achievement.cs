// Stand-in for UnityEngine.SocialPlatforms.Impl.Achievement and AchievementDescription: plain holders of achievement data.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    /// <summary>
    /// Unlike Unity's Achievement, this one has no ReportProgress method, so progress is reported
    /// only through the platform or Social.ReportProgress; the AchievementDescription below also
    /// lacks Unity's SetImage, so its image is fixed by the constructor.
    /// </summary>
    public class Achievement : IAchievement
    {
        bool m_Completed, m_Hidden;
        DateTime m_LastReportedDate;

        public Achievement(string id, double percentCompleted, bool completed, bool hidden, DateTime lastReportedDate)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
            m_Completed = completed;
            m_Hidden = hidden;
            m_LastReportedDate = lastReportedDate;
        }
        public Achievement(string id, double percent) : this(id, percent, false, false, DateTime.MinValue) { }
        public Achievement() : this("unknown", 0.0) { }

        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed => m_Completed;
        public bool hidden => m_Hidden;
        public DateTime lastReportedDate => m_LastReportedDate;

        public void SetCompleted(bool value) => m_Completed = value;
        public void SetHidden(bool value) => m_Hidden = value;
        public void SetLastReportedDate(DateTime date) => m_LastReportedDate = date;
        public override string ToString() => $"{id} - {percentCompleted} - {completed} - {hidden} - {lastReportedDate}";
    }

    public class AchievementDescription : IAchievementDescription
    {
        public AchievementDescription(string id, string title, Texture2D image, string achievedDescription,
            string unachievedDescription, bool hidden, int points)
        {
            this.id = id;
            this.title = title;
            this.image = image;
            this.achievedDescription = achievedDescription;
            this.unachievedDescription = unachievedDescription;
            this.hidden = hidden;
            this.points = points;
        }

        public string id { get; set; }
        public string title { get; }
        public Texture2D image { get; }
        public string achievedDescription { get; }
        public string unachievedDescription { get; }
        public bool hidden { get; }
        public int points { get; }
        public override string ToString() => $"{id} - {title} - {achievedDescription} - {unachievedDescription} - {points} - {hidden}";
    }
}
