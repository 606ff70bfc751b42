using System;

namespace BRIREVAN.Store
{
	/// <summary>
	/// Defines IAP flags.
	/// </summary>
	[Flags]
	public enum IAPFlags
	{
		None = 0,
		/// <summary>
		/// Bits combine, so owning both purchases reads NoAds | GamePack1, which is 3.
		/// </summary>
		NoAds = 1 << 0,
		GamePack1 = 1 << 1
	}
}
