// Stand-in for the legacy UnityEngine.Network and NetworkPlayer (namespace UnityEngine), read from the UNET server state.
using System.Linq;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>A peer; its string form is its index (the server is 0, remote peers their connection id).</summary>
    public struct NetworkPlayer
    {
        internal int index;
        internal NetworkPlayer(int index) { this.index = index; }
        public override string ToString() => index.ToString();
    }

    public static class Network
    {
        /// <summary>This peer: 0 while a server runs here, -1 otherwise.</summary>
        public static NetworkPlayer player => new NetworkPlayer(NetworkServer.active ? 0 : -1);

        /// <summary>The remote peers connected to the server running here.</summary>
        public static NetworkPlayer[] connections =>
            NetworkServer.Connections.Where(c => c.connectionId > 0).Select(c => new NetworkPlayer(c.connectionId)).ToArray();
    }
}
