namespace BRIREVAN.Loadable
{
    /// <summary>
    /// Classes that define methods for loading and storing data.
    /// </summary>
    public interface ILoadable
    {
        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <returns>True on success, false on failure.</returns>
        bool Load();

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        void Unload();

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();
    }
}
