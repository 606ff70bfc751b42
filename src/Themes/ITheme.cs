namespace BRIREVAN.Themes
{
    /// <summary>
    /// Defines theme behavior.
    /// </summary>
    public interface ITheme
    {
        /// <summary>
        /// Apply this instance.
        /// </summary>
        void Apply();
    }
}
