using System;

namespace BRIREVAN.Themes
{
    /// <summary>
    /// Defines attributes for text.
    /// </summary>
    [Flags]
    public enum TextAttributes
    {
        None = 0,
        /// <summary>
        /// Bits combine; Font | FontSize | Color | Alpha is 15, which is all attributes.
        /// </summary>
        Font = 1 << 0,
        FontSize = 1 << 1,
        Color = 1 << 2,
        Alpha = 1 << 3
    }
}
