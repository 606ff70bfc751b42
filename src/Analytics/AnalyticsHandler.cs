using BRIREVAN.Events;

namespace BRIREVAN.Analytics
{
	/// <summary>
	/// Base handler for analytics.
	/// </summary>
	public abstract class AnalyticsHandler : EventHandler
	{
		/// <summary>
		/// Gets the analytics management instance.
		/// </summary>
		public AnalyticsManager Analytics
		{
			get
			{
				// This is looked up on every read. It is null when no AnalyticsManager is in the
				// scene.
				return AnalyticsManager.Instance;
			}
		}
	}
}
