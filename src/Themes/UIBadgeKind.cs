/*
 * Lists badge kinds. Most values step by one hundred, but Action5, Action6, Horizontal and
 * Vertical fall between hundreds.
 */
namespace BRIREVAN.Themes
{
    /// <summary>
    /// Defines kinds of badges.
    /// </summary>
    public enum UIBadgeKind
    {
        None = 0,
        Action1 = 100,
        Action2 = 200,
        Action3 = 300,
        Action4 = 400,
        Action5 = 410,
        Action6 = 420,
        Horizontal = 450,
        Vertical = 460,
        Horizontal2 = 500,
        Horizontal2Negative = 600,
        Menu = 700
    }
}
