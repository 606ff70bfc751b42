using BRIREVAN.Achievements;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when an achievement is earned.
    /// </summary>
    public class AchievementEarnedEvent : Event
    {
        /// <summary>
        /// The handler of the earned achievement.
        /// </summary>
        public AchievementHandler AchievementHandler { get; set; }
    }
}
