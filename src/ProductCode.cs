using System;

namespace BRIREVAN
{
    /// <summary>
    /// Identifies a product (game). Each name is also its Resources folder. A mask, so that
    /// components can list the products they apply to.
    /// </summary>
    [Flags]
    public enum ProductCode
    {
        Core = 1 << 0,
        Zen = 1 << 1,
        Jugo = 1 << 2,
        Poker = 1 << 3,
        Puz = 1 << 4,
        Booby = 1 << 5
    }
}
