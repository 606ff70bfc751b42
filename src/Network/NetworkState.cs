namespace BRIREVAN.Network
{
    /// <summary>
    /// Defines network states.
    /// </summary>
    public enum NetworkState
    {
        /// <summary>
        /// Connected is 300 and Disconnected is 1000, which leaves room for states between them.
        /// </summary>
        None = 0,
        Connecting = 100,
        Connected = 300,
        Disconnected = 1000
    }
}
