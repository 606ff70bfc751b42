// Stand-in for UnityEngine.Networking.NetworkConnection: one end of a link, over a loopback TCP socket or in-process for the host's own client.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        internal NetworkConnection(int connectionId, string address)
        {
            this.connectionId = connectionId;
            this.address = address;
        }

        public int connectionId { get; }
        public string address { get; }
        internal HostTopology topology;

        /// <summary>Serializes the message as (msgType, payload) and sends it. False when the channel
        /// is not configured or the link is down.</summary>
        public virtual bool SendByChannel(short msgType, MessageBase msg, int channelId)
        {
            var channels = topology?.DefaultConfig?.Channels;
            if (channels != null && (channelId < 0 || channelId >= channels.Count))
            {
                Debug.LogError("NetworkConnection.SendByChannel: invalid channelId " + channelId);
                return false;
            }
            var writer = new NetworkWriter();
            writer.Write(msgType);
            msg.Serialize(writer);
            return Transmit(writer.ToArray());
        }

        internal virtual bool Transmit(byte[] frame) => false;
        internal virtual void Close() { }

        public override string ToString() => $"connectionId: {connectionId} address: {address}";
    }

    /// <summary>In-process link: each frame goes into the other side's inbox.</summary>
    internal class LocalConnection : NetworkConnection
    {
        internal LocalConnection(int connectionId, string address, Inbox target) : base(connectionId, address) { Target = target; }
        internal Inbox Target;
        internal NetworkConnection Peer;   // the connection the receiver sees the frame arrive on

        internal override bool Transmit(byte[] frame)
        {
            if (Target == null) return false;
            Target.PostFrame(frame, Peer);
            return true;
        }
        internal override void Close() => Target = null;
    }

    /// <summary>TCP link: frames are an int32 length then the bytes; a reader thread posts what arrives.</summary>
    internal class SocketConnection : NetworkConnection
    {
        readonly TcpClient tcp;
        readonly NetworkStream stream;
        readonly object sendLock = new object();
        volatile bool closedHere;

        internal SocketConnection(int connectionId, TcpClient tcp)
            : base(connectionId, ((System.Net.IPEndPoint)tcp.Client.RemoteEndPoint).Address.ToString())
        {
            this.tcp = tcp;
            tcp.NoDelay = true;
            stream = tcp.GetStream();
        }

        /// <summary>Reads frames into the inbox until the link ends; then posts Disconnect unless this side closed it.</summary>
        internal void StartReading(Inbox inbox)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    var reader = new BinaryReader(stream);
                    while (true)
                    {
                        int length = reader.ReadInt32();
                        inbox.PostFrame(reader.ReadBytes(length), this);
                    }
                }
                catch (Exception) { }
                if (!closedHere) inbox.Post(MsgType.Disconnect, this);
            }) { IsBackground = true, Name = "UNET reader " + connectionId };
            thread.Start();
        }

        internal override bool Transmit(byte[] frame)
        {
            try
            {
                lock (sendLock)
                {
                    stream.Write(BitConverter.GetBytes(frame.Length), 0, 4);
                    stream.Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        internal override void Close() { closedHere = true; tcp.Close(); }
    }

    /// <summary>Messages waiting for the main thread, in arrival order; Dispatch hands them to the handlers.</summary>
    internal class Inbox
    {
        readonly ConcurrentQueue<NetworkMessage> queue = new ConcurrentQueue<NetworkMessage>();

        internal void Post(short msgType, NetworkConnection conn) =>
            queue.Enqueue(new NetworkMessage { msgType = msgType, conn = conn, reader = new NetworkReader(Array.Empty<byte>()) });

        internal void PostFrame(byte[] frame, NetworkConnection conn)
        {
            var reader = new NetworkReader(frame);
            queue.Enqueue(new NetworkMessage { msgType = reader.ReadInt16(), conn = conn, reader = reader });
        }

        internal void Clear() { while (queue.TryDequeue(out _)) { } }

        /// <summary>Handles the messages present now; ones posted meanwhile wait for the next pump.</summary>
        internal void Dispatch(Action<NetworkMessage> handle)
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var msg); n--) handle(msg);
        }
    }
}
