using System;

namespace BRIREVAN.Analytics
{
	/// <summary>
	/// Conditions that hold back analytics event hits.
	/// </summary>
	[Flags]
	public enum AnalyticsControlFlags
	{
		/// <summary>
		/// A command player (playback or demo) is running, so the hits would not be the player's.
		/// </summary>
		CommandPlayer = 1
	}
}
