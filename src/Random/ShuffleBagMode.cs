namespace BRIREVAN.Random
{
	/// <summary>
	/// Defines how a shuffle bag refills once it is empty.
	/// </summary>
	public enum ShuffleBagMode
	{
		/// <summary>
		/// Refills with the start contents and shuffles again.
		/// </summary>
		AutoRefill,
		/// <summary>
		/// Deals its contents once.
		/// </summary>
		SingleShot,
		/// <summary>
		/// Deals its contents in order, then repeats them.
		/// </summary>
		SequenceRepeat,
		/// <summary>
		/// Deals its contents in order once, then deals its reserve bag as AutoRefill.
		/// </summary>
		SequenceThenAuto
	}
}
