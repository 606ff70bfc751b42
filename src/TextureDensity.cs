namespace BRIREVAN
{
    /// <summary>
    /// Texture scale choice: Auto picks 2x above a screen size threshold, HD always 2x.
    /// </summary>
    public enum TextureDensity
    {
        Auto = 0,
        HD
    }
}
