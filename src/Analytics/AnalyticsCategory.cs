namespace BRIREVAN.Analytics
{
	/// <summary>
	/// Categories of analytics event hits; the name is sent as the hit's category.
	/// </summary>
	public enum AnalyticsCategory
	{
		Achievement,
		NewLevel,
		LevelUp,
		GameOver
	}
}
