using UnityEngine;

namespace BRIREVAN.Network
{
    /// <summary>
    /// Defines network modes.
    /// </summary>
    public enum NetworkMode
    {
        /// <summary>
        /// None is zero and the default. Server and Client are exclusive values, not flags.
        /// </summary>
        None = 0,
        Server = 100,
        Client = 200
    }
}
