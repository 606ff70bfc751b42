using System;

namespace BRIREVAN
{
    /// <summary>
    /// Product features whose services Product.Load spawns.
    /// </summary>
    [Flags]
    public enum ProductFlags
    {
        Analytics = 1 << 0,
        Achievements = 1 << 1,
        UnityAds = 1 << 2
    }
}
