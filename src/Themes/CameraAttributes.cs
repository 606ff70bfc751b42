using System;

namespace BRIREVAN.Themes
{
	/// <summary>
	/// Defines attributes for cameras.
	/// </summary>
	[Flags]
	public enum CameraAttributes
	{
		None = 0,
		/// <summary>
		/// Only bit zero is used, so add new attributes as further shifts.
		/// </summary>
		BackgroundColor = 1 << 0
	}
}
