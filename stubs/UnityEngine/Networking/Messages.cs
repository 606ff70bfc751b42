// Stand-in for UnityEngine.Networking messages (MsgType, MessageBase, NetworkWriter, NetworkReader, NetworkMessage): what a connection carries.
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>The built-in message types; game types start above them (e.g. 100).</summary>
    public class MsgType
    {
        public const short Connect = 32;
        public const short Disconnect = 33;
        public const short Error = 34;
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    /// <summary>A message the game defines; it writes and reads its own fields.</summary>
    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        public NetworkWriter() { writer = new BinaryWriter(stream, Encoding.UTF8); }

        /// <summary>Writes the UTF-8 string with its length; null is written as empty, as Unity does.</summary>
        public void Write(string value) => writer.Write(value ?? "");
        public void Write(short value) => writer.Write(value);
        public byte[] ToArray() { writer.Flush(); return stream.ToArray(); }
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;

        public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer), Encoding.UTF8); }

        public string ReadString() => reader.ReadString();
        public short ReadInt16() => reader.ReadInt16();
    }

    /// <summary>One received message: its type, the connection it came on and a reader over its payload.</summary>
    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
    }
}
