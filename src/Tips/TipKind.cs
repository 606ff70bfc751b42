namespace BRIREVAN.Tips
{
	/// <summary>
	/// Defines kinds of tips.
	/// </summary>
	public enum TipKind
	{
		/// <summary>
		/// None is zero, so an unset tip kind is None.
		/// </summary>
		None = 0,
		Tip = 100,
		Quip = 200,
		Event = 300,
		EventRepeat = 400,
		Tutorial = 500
	}
}
