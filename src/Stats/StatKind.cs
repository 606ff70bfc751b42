namespace BRIREVAN.Stats
{
	/// <summary>
	/// Defines kinds of stats.
	/// </summary>
	public enum StatKind
	{
		/// <summary>
		/// Int is zero, so an unset stat kind is Int.
		/// </summary>
		Int = 000,
		Float = 100
	}
}
