using System;

namespace BRIREVAN
{
    /// <summary>
    /// Flags of a screen or scene.
    /// </summary>
    [Flags]
    public enum ScreenFlags
    {
        None = 0,
        /// <summary>
        /// Not pushed on the menu history, so Back skips it.
        /// </summary>
        NotStackable = 1 << 0
    }
}
