// Stand-in for UnityEngine.Networking.NetworkServer: a TCP listener on the loopback address plus the host's in-process client.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        static readonly List<NetworkConnection> connections = new List<NetworkConnection>();
        internal static readonly Inbox inbox = new Inbox();
        static TcpListener listener;
        static HostTopology topology;
        static int lastId, remoteCount;

        public static bool active { get; private set; }
        internal static IEnumerable<NetworkConnection> Connections => connections;

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;

        public static bool Configure(HostTopology topology)
        {
            NetworkServer.topology = topology;
            return true;
        }

        /// <summary>Listens on the loopback address. Remote connections get ids from 1 up (0 is the host's
        /// own client); beyond the topology's maximum they are refused.</summary>
        public static bool Listen(int port)
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            try { l.Start(); }
            catch (SocketException e)
            {
                Debug.LogError("NetworkServer.Listen(" + port + ") failed: " + e.Message);
                return false;
            }
            listener = l;
            lastId = 0;
            remoteCount = 0;
            active = true;
            int max = topology != null ? topology.MaxDefaultConnections : int.MaxValue;
            var t = topology;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var tcp = l.AcceptTcpClient();
                        if (Interlocked.Increment(ref remoteCount) > max)
                        {
                            Interlocked.Decrement(ref remoteCount);
                            tcp.Close();
                            continue;
                        }
                        var conn = new SocketConnection(Interlocked.Increment(ref lastId), tcp) { topology = t };
                        inbox.Post(MsgType.Connect, conn);
                        conn.StartReading(inbox);
                    }
                }
                catch (Exception) { }   // the listener was stopped
            }) { IsBackground = true, Name = "UNET listener " + port }.Start();
            NetworkLoop.Hook();
            return true;
        }

        /// <summary>Stops listening and drops every connection (remote clients see their socket close, the
        /// host's own client gets a Disconnect); handlers must be registered again.</summary>
        public static void Shutdown()
        {
            listener?.Stop();
            listener = null;
            foreach (var conn in connections)
            {
                if (conn is LocalConnection local && local.Target != null) local.Target.Post(MsgType.Disconnect, local.Peer);
                conn.Close();
            }
            connections.Clear();
            inbox.Clear();
            handlers.Clear();
            active = false;
        }

        /// <summary>Sends to every connection, the host's own client included. False if any send failed.</summary>
        public static bool SendByChannelToAll(short msgType, MessageBase msg, int channelId)
        {
            bool ok = true;
            foreach (var conn in connections.ToArray()) ok &= conn.SendByChannel(msgType, msg, channelId);
            return ok;
        }

        /// <summary>Links the host's own client as connection 0. The server's Connect handler runs now,
        /// after the client's own Connect was queued, so that one comes first on the client side.</summary>
        internal static void AddLocalClient(NetworkClient client)
        {
            var toServer = new LocalConnection(0, "localServer", inbox) { topology = topology };
            var toClient = new LocalConnection(0, "localClient", client.inbox) { topology = topology, Peer = toServer };
            toServer.Peer = toClient;
            client.connection = toServer;
            client.isConnected = true;
            client.inbox.Post(MsgType.Connect, toServer);
            connections.Add(toClient);
            NetworkLoop.Invoke(handlers, new NetworkMessage { msgType = MsgType.Connect, conn = toClient, reader = new NetworkReader(Array.Empty<byte>()) });
        }

        /// <summary>Hands the queued messages to the handlers (main thread). Connections join on their
        /// Connect and leave on their Disconnect; anything from a dropped connection is ignored.</summary>
        internal static void Dispatch() => inbox.Dispatch(msg =>
        {
            if (msg.msgType == MsgType.Connect) connections.Add(msg.conn);
            else if (msg.msgType == MsgType.Disconnect)
            {
                if (!connections.Remove(msg.conn)) return;
                msg.conn.Close();
                if (msg.conn is SocketConnection) Interlocked.Decrement(ref remoteCount);
            }
            else if (!connections.Contains(msg.conn)) return;
            NetworkLoop.Invoke(handlers, msg);
        });
    }
}
