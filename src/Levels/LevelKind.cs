namespace BRIREVAN.Levels
{
	/// <summary>
	/// Classes defining the kind of level.
	/// </summary>
	public enum LevelKind
	{
		/// <summary>
		/// Kinds are spaced by thousands. Campaign is zero, so it is the default.
		/// </summary>
		Campaign = 000,
		Daily = 1000,
		Workshop = 2000,
		Tutorial = 3000
	}
}
