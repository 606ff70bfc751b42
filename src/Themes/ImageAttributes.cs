using System;

namespace BRIREVAN.Themes
{
	/// <summary>
	/// Defines attributes for images.
	/// </summary>
	[Flags]
	public enum ImageAttributes
	{
		None =  0,
		/// <summary>
		/// Bits combine; for example, Color | Alpha is 6.
		/// </summary>
		Image = 1 << 0,
		Color = 1 << 1,
		Alpha = 1 << 2
	}
}
