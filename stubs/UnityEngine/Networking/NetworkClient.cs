// Stand-in for UnityEngine.Networking.NetworkClient and ClientScene: a client linked to a server over loopback TCP, or in-process for the host.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        static readonly List<NetworkClient> clients = new List<NetworkClient>();
        readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        internal readonly Inbox inbox = new Inbox();
        HostTopology topology;
        volatile bool closed;

        public NetworkClient()
        {
            clients.Add(this);
            NetworkLoop.Hook();
        }

        /// <summary>The clients created and not shut down.</summary>
        public static List<NetworkClient> allClients => clients;

        public NetworkConnection connection { get; internal set; }
        public bool isConnected { get; internal set; }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;

        public bool Configure(HostTopology topology)
        {
            this.topology = topology;
            return true;
        }

        /// <summary>Connects in the background. Success queues Connect; failure queues Error then Disconnect.</summary>
        public void Connect(string serverIp, int serverPort)
        {
            closed = false;
            var t = topology;
            new Thread(() =>
            {
                // Unity's UNET clients talk over its UDP transport layer, but this stub opens a
                // plain TCP connection from a background thread.
                var tcp = new TcpClient();
                try { tcp.Connect(serverIp, serverPort); }
                catch (Exception)
                {
                    tcp.Close();
                    inbox.Post(MsgType.Error, null);
                    inbox.Post(MsgType.Disconnect, null);
                    return;
                }
                var conn = new SocketConnection(1, tcp) { topology = t };
                if (closed) { conn.Close(); return; }
                inbox.Post(MsgType.Connect, conn);
                conn.StartReading(inbox);
            }) { IsBackground = true, Name = "UNET connect " + serverIp + ":" + serverPort }.Start();
        }

        public bool SendByChannel(short msgType, MessageBase msg, int channelId)
        {
            if (!isConnected || connection == null)
            {
                Debug.LogError("NetworkClient SendByChannel when not connected to a server");
                return false;
            }
            return connection.SendByChannel(msgType, msg, channelId);
        }

        /// <summary>Closes the link; the server sees the disconnect, this client's own handler is not called.</summary>
        public virtual void Disconnect()
        {
            closed = true;
            isConnected = false;
            connection?.Close();
            connection = null;
            inbox.Clear();
        }

        public void Shutdown()
        {
            if (!closed) Disconnect();
            clients.Remove(this);
        }

        internal void Dispatch() => inbox.Dispatch(msg =>
        {
            if (closed) { if (msg.msgType == MsgType.Connect) msg.conn.Close(); return; }
            if (msg.msgType == MsgType.Connect) { connection = msg.conn; isConnected = true; }
            else if (msg.msgType == MsgType.Disconnect) { isConnected = false; connection = null; closed = true; }
            NetworkLoop.Invoke(handlers, msg);
        });
    }

    /// <summary>The host's own client: its disconnect reaches the server through the queue.</summary>
    internal class LocalClient : NetworkClient
    {
        public override void Disconnect()
        {
            if (connection is LocalConnection toServer && toServer.Target != null)
                toServer.Target.Post(MsgType.Disconnect, toServer.Peer);
            base.Disconnect();
        }
    }

    public static class ClientScene
    {
        /// <summary>Joins the server running in this process as its connection 0.</summary>
        public static NetworkClient ConnectLocalServer()
        {
            var client = new LocalClient();
            NetworkServer.AddLocalClient(client);
            return client;
        }
    }
}
