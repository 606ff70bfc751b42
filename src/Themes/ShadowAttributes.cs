using System;

namespace BRIREVAN.Themes
{
	/// <summary>
	/// Defines attributes for shadows.
	/// </summary>
	[Flags]
	public enum ShadowAttributes
	{
		None = 0,
		/// <summary>
		/// Bits combine; for example, Color | EffectDistance | UseGraphicAlpha is 14.
		/// </summary>
		Color = 1 << 1,
		EffectDistance = 1 << 2,
		UseGraphicAlpha = 1 << 3
	}
}
