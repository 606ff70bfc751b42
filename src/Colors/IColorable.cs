using UnityEngine;

namespace BRIREVAN.Colors
{
	/// <summary>
	/// Something that shows a colour that can be read, set and faded.
	/// </summary>
	public interface IColorable
	{
		Color Color { get; set; }

		/// <summary>
		/// Brings the presentation up to date with the colour; forceUpdate redraws even when
		/// nothing changed.
		/// </summary>
		void UpdatePresentation(bool forceUpdate);
	}
}
