/*
 * Hosts a game session over Unity's UNet high-level API and relays game events between the local
 * event bus and connected peers. Listen configures three channels and registers the connect,
 * disconnect, error and control-message handlers. Each arriving connection gets a player id of the
 * form "P" plus a number and is kept in a dictionary, and connects and disconnects are announced
 * to all peers as events. Send serializes an event to JSON, compresses it and wraps it in a
 * ControlMessage, and OnMessage reverses those steps and raises the event locally.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Linq;

namespace BRIREVAN.Network.Unity {
	public class Server : BehaviourBase {
        /// <summary>
        /// Maps each assigned player id to its connection. OnConnect adds entries, OnDisconnect
        /// removes them, and Send looks targets up here. It is cleared whenever Listen passes its
        /// already-active check, so ids restart at "P1".
        /// </summary>
        private Dictionary<string, NetworkConnection> Connections = new Dictionary<string, NetworkConnection>();

        public Server() {
        }

        /// <summary>
        /// Reads NetworkServer.active, which is static, so it reports whether any UNet server is
        /// running in the process, not only this component.
        /// </summary>
        public bool IsConnected {
            get {
                return GetIsConnected();
            }
        }

        /// <summary>
        /// Returns false without changing anything if a server is already active. maxConnections
        /// sets the HostTopology limit; UnityNetworkController passes 2.
        /// </summary>
        public bool Listen(int port, int maxConnections = 2) {
            if (NetworkServer.active) {
                Log.Error("Network.Unity.Server.Listen(port: {0}) server already started", port, gameObject);
                return false;
            }
            Connections.Clear();
            // The handlers are registered before Listen opens the port, so they are in place for
            // the first connection.
            NetworkServer.RegisterHandler(MsgType.Connect, OnConnect);
            NetworkServer.RegisterHandler(MsgType.Disconnect, OnDisconnect);
            NetworkServer.RegisterHandler(MsgType.Error, OnError);
            NetworkServer.RegisterHandler(Protocol.Control, OnMessage);

            ConnectionConfig connectionConfig = new ConnectionConfig();
            // Channel indices follow the order of the AddChannel calls: Reliable 0, Unreliable 1,
            // ReliableFragmented 2. Send casts Protocol.Channels to int and uses it as this index,
            // so the two must stay in step.
            connectionConfig.AddChannel(QosType.Reliable);
            connectionConfig.AddChannel(QosType.Unreliable);
            connectionConfig.AddChannel(QosType.ReliableFragmented);
            HostTopology hostTopology = new HostTopology(connectionConfig, maxConnections);
            NetworkServer.Configure(hostTopology);
            // The result of NetworkServer.Listen is returned unchanged, so a port that cannot be
            // opened yields false.
            return NetworkServer.Listen(port);
        }

        public void Shutdown() {
            if (NetworkServer.active) {
                NetworkServer.Shutdown();
            }
        }

        /// <summary>
        /// A null participant broadcasts to every connection. A participant whose PlayerId is not
        /// in Connections makes the call log and return without sending anything.
        /// </summary>
        public void Send(NetworkEvent e, NetworkParticipant networkParticipant = null) {
            NetworkConnection connection = null;
            if (networkParticipant != null) {
                if (Connections.ContainsKey(networkParticipant.PlayerId)) {
                    connection = Connections[networkParticipant.PlayerId];
                } else {
                    Log.Error("Network.Unity.Server.Send(e: {0}, networkParticipant: {1}) unable to find Connection for participant", e, networkParticipant, gameObject);
                    return;
                }
            }

            string eventAsJson = Serializers.JsonSerializer.Serialize(e, false);
            string compressedMessage = Network.Zip.CompressString(eventAsJson);
            ControlMessage msg = new ControlMessage {
                message = compressedMessage
            };
            Protocol.Channels channel = Protocol.Channels.Reliable;
            // A message whose compressed text is longer than Protocol.MaxMessageLength goes on the
            // fragmented reliable channel, and any other goes on the plain reliable one. The
            // length is measured on the compressed string, not on the JSON.
            if (compressedMessage.Length > Protocol.MaxMessageLength) {
                channel = Protocol.Channels.ReliableFragmented;
            }
            if (connection != null) {
                connection.SendByChannel(Protocol.Control, msg, (int)channel);
            } else {
                NetworkServer.SendByChannelToAll(Protocol.Control, msg, (int)channel);
            }
        }

        /// <summary>
        /// Must stay the inverse of Send: read the ControlMessage, decompress it, deserialize it as
        /// a NetworkEvent, then raise it on the local event bus.
        /// </summary>
        private void OnMessage(NetworkMessage msg) {
            ControlMessage message = msg.ReadMessage<ControlMessage>();
            string eventAsJson = Zip.DecompressString(message.message);
            NetworkEvent e = Serializers.JsonSerializer.Deserialize <NetworkEvent > (eventAsJson);
            Events.Raise(e);
        }

        /// <summary>
        /// The id is the lowest one no stored connection holds. With "P1" stored, the new one
        /// becomes "P2". The connected event is broadcast before the new connection is stored.
        /// </summary>
        private void OnConnect(NetworkMessage msg) {
            int count = 0;
            // Example: with P1 and P3 stored, the loop stops at count 1 and the new id is P2.
            while (Connections.ContainsKey(string.Format("P{0}", (count + 1).ToString()))) {
                count++;
            }
            string playerId = string.Format("P{0}", (count + 1).ToString());
            // SendByChannelToAll reaches every UNet connection, so this broadcast does not depend
            // on what Connections holds.
            Send(
                new NetworkParticipantConnectedEvent {
                    ConnectionId = msg.conn.connectionId.ToString(),
                    Address = msg.conn.address,
                    PlayerId = playerId
                }
            );
            Connections[playerId] = msg.conn;
        }
        private void OnDisconnect(NetworkMessage msg) {
            // FirstOrDefault yields a pair with a null Key when the connection was never stored,
            // and the check below relies on that.
            KeyValuePair<string, NetworkConnection> kv = Connections.FirstOrDefault(c => c.Value == msg.conn);
            if (kv.Key != null) {
                Connections.Remove(kv.Key);
            }
            // The disconnect is still broadcast when no id was found, with PlayerId null. The
            // entry is removed first, so later targeted sends to that id log and return.
            Send(
                new NetworkParticipantDisconnectedEvent {
                    ConnectionId = msg.conn.connectionId.ToString(),
                    PlayerId = kv.Key
                }
            );
        }

        private void OnError(NetworkMessage msg) {
            Log.Error("Network.Unity.Server.OnError(msg: {0})", msg.Inspect());
        }
        #region Internal
        protected bool GetIsConnected() {
            return NetworkServer.active;
        }

        #endregion
    }
}
