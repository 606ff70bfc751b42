using System;

namespace BRIREVAN
{
    /// <summary>
    /// Platforms, as a mask.
    /// </summary>
    [Flags]
    public enum PlatformFlags
    {
        None = 0,
        Standalone = 1 << 0,
        StandaloneWin = 1 << 1
    }
}
