/*
 * Implements the NetworkController contract on top of UNet by creating child GameObjects on demand
 * for a hidden UnityNetworkManager, a Server and a Client. StartServer and StartClient build those
 * components lazily and start them. SendToServer goes through the client and SendToParticipant
 * through the server. IsServer and IsClient report whether the matching component exists and is
 * connected, and Disconnect stops whichever of the two has been created.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

namespace BRIREVAN.Network.Unity {
	public class UnityNetworkController : NetworkController {
        private Client client;
        private Server server;
        private UnityNetworkManager unityNetworkManager;
        private NetworkManagerHUD unityNetworkManagerHUD;

        public UnityNetworkController() {
        }

        /// <summary>
        /// Resets state and participants on every call but builds the manager object only the first
        /// time. Its address and port are copied from ServerAddress and Port at that moment and are
        /// not updated later.
        /// </summary>
        public override void Initialize() {
            State = NetworkState.None;
            Participants.Clear();
            Participant = null;

            if (unityNetworkManager == null) {
                GameObject go = new GameObject("UnityNetworkManager");
                go.transform.parent = this.transform;
                unityNetworkManager = go.AddComponent<UnityNetworkManager>();
                unityNetworkManager.networkAddress = ServerAddress;
                unityNetworkManager.networkPort = Port;
                // The HUD component is added with showGUI off, so it draws nothing.
                unityNetworkManagerHUD = go.AddComponent<NetworkManagerHUD>();
                unityNetworkManagerHUD.showGUI = false;
            }
        }

        public override void SubscribeEvents() {
            base.SubscribeEvents();
        }

        public override void UnsubscribeEvents() {
            base.UnsubscribeEvents();
        }
        #region Server
        /// <summary>
        /// State is set to Connecting before listening and stays that way if listening fails; the
        /// failure is only logged. The Server child is reused across calls, and Listen refuses to
        /// start twice.
        /// </summary>
        public override void StartServer() {
            State = NetworkState.Connecting;
            if (server == null) {
                GameObject go = new GameObject("Server");
                server = go.AddComponent<BRIREVAN.Network.Unity.Server>();
                go.transform.parent = this.transform;
            }
            bool started = server.Listen(Port, 2);
            if (!started) {
                Log.Error("UnityNetworkController.StartServer() failed");
            }
        }

        #endregion
        #region Client
        public override void StartClient() {
            if (State != NetworkState.Connecting) {
                State = NetworkState.Connecting;
            }
            if (client == null) {
                GameObject go = new GameObject("Client");
                client = go.AddComponent<BRIREVAN.Network.Unity.Client>();
                go.transform.parent = this.transform;
            }
            // When a server is already active in this process, the client connects with
            // ClientScene.ConnectLocalServer(), making this instance a host. Otherwise it connects
            // over the network to ServerAddress and Port.
            if (NetworkServer.active) {
                client.Connect(ServerAddress, Port, ClientScene.ConnectLocalServer());
            } else {
                client.Connect(ServerAddress, Port);
            }
        }

        #endregion
        #region Common
        public override void Disconnect() {
            if (client != null) {
                client.Disconnect();
            }
            if (server != null) {
                server.Shutdown();
            }
        }

        /// <summary>
        /// Participant must be set whenever a client exists, because its Id is stamped into From.
        /// With no client the event is dropped without a log.
        /// </summary>
        public override void SendToServer(NetworkEvent e) {
            if (client != null) {
                e.From = Participant.Id;
                client.Send(e);
            }
        }

        /// <summary>
        /// A null participant means broadcast to all connections, as Server.Send handles it.
        /// </summary>
        public override void SendToParticipant(NetworkEvent e, NetworkParticipant participant = null) {
            if (server != null) {
                server.Send(e, participant);
            } else {
                Log.Error("UnityNetworkController.SendToClient(e: {0}) failed, server is null", e, gameObject);
            }
        }

        /// <summary>
        /// Searches the legacy UnityEngine.Network connection list by the string form of each
        /// NetworkPlayer, leaving player as a default NetworkPlayer when nothing matches. On a
        /// server, asking for the server's own player logs an error and returns false.
        /// </summary>
        private bool FindPlayer(string id, out NetworkPlayer player) {
            player = new NetworkPlayer();
            if (IsServer) {
                if (UnityEngine.Network.player.ToString() == id) {
                    Log.Error("UnityNetworkController.FindPlayer(id: {0}, out player: {1}) attempt to find the server player from the server will not work", id, player);
                    return false;
                }
            }
            foreach (NetworkPlayer p in UnityEngine.Network.connections) {
                if (p.ToString() == id) {
                    player = p;
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region Internal
        /// <summary>
        /// Both checks require the component to exist and be connected, so they return false before
        /// StartServer or StartClient has run.
        /// </summary>
        protected override bool GetIsServer() {
            return (server != null && (server.IsConnected));
        }

        protected override bool GetIsClient() {
            return (client != null && (client.IsConnected));
        }
        #endregion
    }
}
