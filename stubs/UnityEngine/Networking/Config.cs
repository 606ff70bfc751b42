// Stand-in for UnityEngine.Networking configuration (QosType, ConnectionConfig, HostTopology).
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// <summary>Delivery kinds. Over the loopback TCP stand-in every channel is reliable and ordered,
    /// which meets each of them.</summary>
    public enum QosType { Unreliable, Reliable, ReliableFragmented }

    public class ConnectionConfig
    {
        public List<QosType> Channels { get; } = new List<QosType>();

        /// <summary>Adds a channel; ids are given out in the order channels are added.</summary>
        public byte AddChannel(QosType value) { Channels.Add(value); return (byte)(Channels.Count - 1); }
    }

    public class HostTopology
    {
        public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections)
        {
            DefaultConfig = defaultConfig;
            MaxDefaultConnections = maxDefaultConnections;
        }

        public ConnectionConfig DefaultConfig { get; }
        /// <summary>How many remote connections a server accepts.</summary>
        public int MaxDefaultConnections { get; }
    }
}
