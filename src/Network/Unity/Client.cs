/*
 * Client side of a Unity UNET connection that moves NetworkEvent objects as compressed JSON.
 * Connect registers the message handlers, configures three channels and connects. Send serializes
 * and compresses an event and wraps it in a ControlMessage, and OnMessage reverses those steps and
 * raises the result on the local event system. Connect and disconnect messages become
 * NetworkConnectedEvent and NetworkDisconnectedEvent.
 */
namespace BRIREVAN.Network.Unity
{
    using BRIREVAN.Serializers;
    using UnityEngine.Networking;

    /// <summary>
    /// BRIREVAN.Network.Unity.Client 
    /// </summary>

    public class Client : BehaviourBase
    {
        // PRIVATE
        // ==============================
        private NetworkClient client;

        // PROPERTIES
        // ==============================

        // IsConnected
        public bool IsConnected
        {
            get
            {
                return GetIsConnected();
            }
        }

        // METHODS
        // ==============================

        // Connect()
        public void Connect(string host, int port, NetworkClient networkClient = null)
        {
            // A NetworkClient passed in is used as is, otherwise a new one is made; either way it
            // replaces any earlier client.
            if (networkClient == null)
            {
                client = new NetworkClient();
            }
            else
            {
                client = networkClient;
            }

            // register network message handlers
            client.RegisterHandler(MsgType.Connect, OnConnect);
            client.RegisterHandler(MsgType.Disconnect, OnDisconnect);
            client.RegisterHandler(MsgType.Error, OnError);
            client.RegisterHandler(Protocol.Control, OnMessage);

            // Channels must be added in Protocol.Channels order, since Send uses the enum value as
            // the channel index: Reliable 0, Unreliable 1, ReliableFragmented 2.
            var config = new ConnectionConfig();
            // reliable
            config.AddChannel(QosType.Reliable);
            // unreliable
            config.AddChannel(QosType.Unreliable);
            // reliable - large payload
            config.AddChannel(QosType.ReliableFragmented);
            // Topology allowing a single connection.
            HostTopology topology = new HostTopology(config, 1);
            client.Configure(topology);

            if (!client.isConnected)
            {
                client.Connect(host, port);
            }
        }

        // Send()
        public void Send(NetworkEvent e)
        {
            // serialize event object to JSON
            string json = JsonSerializer.Serialize<NetworkEvent>(e, false);

            // compress JSON for send
            string message = Zip.CompressString(json);

            // send JSON string
            var control = new ControlMessage() { message = message };
            // reliable ordered
            Protocol.Channels channel = Protocol.Channels.Reliable;
            // The compressed string's length picks the channel: e.g. 800 characters go Reliable,
            // while 1500 exceed the 1200 limit and go ReliableFragmented.
            if (message.Length > Protocol.MaxMessageLength)
            {
                // reliable - large payload
                channel = Protocol.Channels.ReliableFragmented;
            }

            // Connect must have run first; before that client is null.
            client.SendByChannel(Protocol.Control, control, (int)channel);
        }

        // OnMessage()
        private void OnMessage(NetworkMessage msg)
        {
            var control = msg.ReadMessage<ControlMessage>();

            // decompress JSON from send
            string json = Zip.DecompressString(control.message);

            // deSerialize event object from JSON
            var e = JsonSerializer.Deserialize<NetworkEvent>(json);

            // raise event type with event data 
            Events.Raise(e);
        }

        // Disconnect()
        public void Disconnect()
        {
            // The null check makes a repeated call a no-op, so it raises no second disconnect
            // event.
            if (client != null)
            {
                if (client.isConnected)
                {
                    client.Disconnect();
                    client.Shutdown();
                }
                // The client is dropped even when it was not connected, so IsConnected then reads
                // false.
                client = null;

                // raise Disconnect event
                Events.Raise(new NetworkDisconnectedEvent());
            }
        }

        // OnConnect() 
        private void OnConnect(NetworkMessage msg)
        {
            // raise Connect event
            Events.Raise(new NetworkConnectedEvent());
        }

        // OnDisconnect() 
        private void OnDisconnect(NetworkMessage msg)
        {
            // A disconnect from the remote side goes through the same cleanup and event as a local
            // Disconnect.
            Disconnect();
        }

        // OnError() 
        private void OnError(NetworkMessage msg)
        {
            Log.Error(string.Format("Network.Unity.Client.OnError(msg: {0}) client {1}", msg.Inspect(), client.Inspect()), gameObject);
        }

        // GetIsConnected()
        protected bool GetIsConnected()
        {
            return (client != null) && client.isConnected;
        }
    }
}
