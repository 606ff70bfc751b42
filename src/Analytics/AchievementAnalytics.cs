using BRIREVAN.Events;

namespace BRIREVAN.Analytics
{
	/// <summary>
	/// Analytics for achievement events.
	/// </summary>
	public class AchievementAnalytics : AnalyticsHandler
	{
		/// <summary>
		/// Subscribe event listeners.
		/// </summary>
		public override void SubscribeEvents()
		{
			this.Events.AddListener<AchievementEarnedEvent>(OnAchievementEarned);
		}


		/// <summary>
		/// Unsubscribe event listeners.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			this.Events.RemoveListener<AchievementEarnedEvent>(OnAchievementEarned);
		}


		/// <summary>
		/// Called when achievement is earned.
		/// </summary>
		/// <param name="e">Event instance</param>
		private void OnAchievementEarned(AchievementEarnedEvent e)
		{
			// Title becomes the action, achievedDesc the label and points the numeric value. The
			// hit is dropped while the CommandPlayer flag is set.
			this.Analytics.SendEventHit(
				AnalyticsCategory.Achievement,
				e.AchievementHandler.description.title,
				e.AchievementHandler.description.achievedDesc,
				e.AchievementHandler.description.points
			);
		}
	}
}
