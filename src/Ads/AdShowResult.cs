namespace BRIREVAN.Ads
{
	/// <summary>
	/// Defines how a request to show an ad ended.
	/// </summary>
	public enum AdShowResult
	{
		/// <summary>
		/// Zero, so an unset result never counts as a watched ad.
		/// </summary>
		Failed = 0,
		Skipped,
		Finished,
		NotReady,
		NoNetwork
	}
}
