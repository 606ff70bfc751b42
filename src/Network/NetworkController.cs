/*
 * Abstract base for network controllers that holds the connection settings, the connection state
 * and the list of connected participants. OnEnable resets everything to defaults and then calls
 * the subclass's Initialize. The connection events it subscribes to then set State, add or remove
 * participants and raise NetworkParticipantAddedEvent or NetworkParticipantRemovedEvent for other
 * listeners. Subclasses supply the transport through the abstract start, send and disconnect
 * methods and the IsServer and IsClient checks.
 */
namespace BRIREVAN.Network
{
    using System.Collections.Generic;
    using BRIREVAN.Events;

    /// <summary>
    /// BRIREVAN.Network.NetworkController 
    /// </summary>

    public abstract class NetworkController : EventHandler, INetworkController
    {
        // PROPERTIES
        // ==============================

        // ServerAddress
        public string ServerAddress { get; set; }

        // Port
        public int Port { get; set; }

        // MaxConnections
        public int MaxConnections { get; set; }

        // Password
        public string Password { get; set; }

        // State
        public NetworkState State { get; protected set; }

        // IsClient
        public bool IsClient
        {
            get
            {
                return GetIsClient();
            }
        }

        // IsServer
        public bool IsServer
        {
            get
            {
                return GetIsServer();
            }
        }

        // Participant - local instance
        public NetworkParticipant Participant { get; set; }

        // Participants - peer instances on network
        public List<NetworkParticipant> Participants { get; set; }

        // FindParticipant()
        public NetworkParticipant FindParticipant(string id)
        {
            // Linear scan by exact Id that returns the first match, or null when none matches;
            // Participants is only created in OnEnable, so calling this earlier throws.
            foreach (var p in Participants)
            {
                if (p.Id == id)
                {
                    return p;
                }
            }

            return null;
        }

        // LIFECYCLE [UNITY] METHODS
        // ==============================

        // OnEnable()
        protected override void OnEnable()
        {
            base.OnEnable();

            // A fresh list on each enable, so participants from an earlier session are dropped.
            Participants = new List<NetworkParticipant>();
            Participant = null;

            // Defaults: loopback address, port 25525, one connection and no password; Initialize
            // runs afterwards, so a subclass can change them there.
            ServerAddress = "127.0.0.1";
            Port = 25525;
            MaxConnections = 1;
            Password = string.Empty;

            State = NetworkState.None;

            Initialize();

        }

        // SubscribeEvents()
        public override void SubscribeEvents()
        {
            Events.AddListener<NetworkConnectedEvent>(OnNetworkConnected);
            Events.AddListener<NetworkDisconnectedEvent>(OnNetworkDisconnected);
            Events.AddListener<NetworkParticipantConnectedEvent>(OnNetworkParticipantConnected);
            Events.AddListener<NetworkParticipantDisconnectedEvent>(OnNetworkParticipantDisconnected);
        }

        // UnsubscribeEvents()
        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<NetworkConnectedEvent>(OnNetworkConnected);
            Events.RemoveListener<NetworkDisconnectedEvent>(OnNetworkDisconnected);
            Events.RemoveListener<NetworkParticipantConnectedEvent>(OnNetworkParticipantConnected);
            Events.RemoveListener<NetworkParticipantDisconnectedEvent>(OnNetworkParticipantDisconnected);
        }

        // OnNetworkConnected()
        protected virtual void OnNetworkConnected(NetworkConnectedEvent e)
        {
            // State follows the connect and disconnect events; it starts at None on each enable.
            State = NetworkState.Connected;
        }

        // OnNetworkDisconnected()
        protected virtual void OnNetworkDisconnected(NetworkDisconnectedEvent e)
        {
            State = NetworkState.Disconnected;
            // Participants is left as is and only the local reference is cleared, so the next
            // participant to connect becomes the local one.
            Participant = null;
        }

        // OnNetworkParticipantConnected()
        protected virtual void OnNetworkParticipantConnected(NetworkParticipantConnectedEvent e)
        {
            // The connection id becomes the participant Id, which disconnect events and
            // FindParticipant later match against.
            var participant = new NetworkParticipant() { Id = e.ConnectionId.ToString(), PlayerId = e.PlayerId, IPAddress = e.Address };
            Participants.Add(participant);
            // The first participant to connect after enable or after a disconnect is taken as the
            // local Participant.
            if (Participant == null)
            {
                Participant = participant;
            }

            // notify listeners that a new participant has connected to network
            Events.Raise(new NetworkParticipantAddedEvent() { ParticipantId = participant.Id });
        }

        // OnNetworkParticipantDisconnected()
        protected virtual void OnNetworkParticipantDisconnected(NetworkParticipantDisconnectedEvent e)
        {
            // Removes the first participant whose Id equals the connection id; an unknown id
            // changes nothing and raises nothing.
            foreach (NetworkParticipant p in Participants)
            {
                if (p.Id == e.ConnectionId)
                {
                    Participants.Remove(p);

                    // notify listeners that a participant has disconnected from network
                    Events.Raise(new NetworkParticipantRemovedEvent() { ParticipantId = p.Id });

                    // Leaving the loop right after Remove is required, because continuing to
                    // enumerate a list changed inside foreach throws InvalidOperationException.
                    break;
                }
            }
        }

        // Initialize()
        public abstract void Initialize();

        // StartServer()
        public abstract void StartServer();

        // StartClient()
        public abstract void StartClient();

        // Disconnect()
        public abstract void Disconnect();

        // SendToServer() 
        public abstract void SendToServer(NetworkEvent e);

        // SendToParticipant() 
        public abstract void SendToParticipant(NetworkEvent e, NetworkParticipant participant = null);

        // ToString()
        public override string ToString()
        {
            // Reads Participants.Count, so it needs OnEnable to have run first.
            return string.Format("{0}, State {1}, ServerAddress {2}, Port {3}, MaxConnections {4}, IsServer {5}, IsClient {6}, Participants.Count {7}", base.ToString(), State, ServerAddress, Port, MaxConnections, IsServer, IsClient, Participants.Count);
        }

        // ==============================
        // PROTECTED - Protected Members
        // ==============================

        protected abstract bool GetIsServer();
        protected abstract bool GetIsClient();
    }
}
