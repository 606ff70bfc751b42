using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using BRIREVAN.Events;

namespace BRIREVAN.Network
{
    /// <summary>
    /// Classes that define network controller behavior. Supports both clients and servers.
    /// </summary>
    public interface INetworkController : IEventHandler
    {
        /// <summary>
        /// Server network address.
        /// </summary>
        /// <value>The server address.</value>
        string ServerAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Port.
        /// </summary>
        /// <value>The port.</value>
        int Port
        {
            // Any int is accepted here; usable network ports are 0 to 65535.
            get;
            // NetworkController sets this to 25525 on every OnEnable.
            set;
        }

        /// <summary>
        /// Max connections.
        /// </summary>
        /// <value>The max connections.</value>
        int MaxConnections
        {
            // MaxConnections is a plain int, and this interface does not bound it.
            get;
            // NetworkController sets this to 1 on every OnEnable.
            set;
        }

        /// <summary>
        /// Server password.
        /// </summary>
        /// <value>The password.</value>
        string Password
        {
            // NetworkController sets this to an empty string, not null, on enable.
            get;
            set;
        }

        /// <summary>
        /// The state.
        /// </summary>
        /// <value>The state.</value>
        NetworkState State
        {
            // State is read-only through this interface, so callers cannot assign it.
            get;
        }

        /// <summary>
        /// The local participant.
        /// </summary>
        /// <value>The participant.</value>
        NetworkParticipant Participant
        {
            // Participant is the local one; FindParticipant takes a string id.
            get;
            // NetworkController sets this to the first participant that connects while it is null,
            // and clears it on disconnect.
            set;
        }

        /// <summary>
        /// The participants.
        /// </summary>
        /// <value>The participants.</value>
        List<NetworkParticipant> Participants
        {
            // Participants is a settable List, so callers can replace it or mutate it directly.
            get;
            // Must not be null: NetworkController's FindParticipant and ToString read it without a
            // check. OnEnable assigns a new empty list.
            set;
        }

        /// <summary>
        /// Finds the participant.
        /// </summary>
        /// <returns>The participant.</returns>
        /// <param name="id">Identifier.</param>
        NetworkParticipant FindParticipant(string id);

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Starts the server.
        /// </summary>
        void StartServer();

        /// <summary>
        /// Starts the client.
        /// </summary>
        void StartClient();

        /// <summary>
        /// Shutdowns the connection.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Sends to server.
        /// </summary>
        /// <param name="e">E.</param>
        void SendToServer(NetworkEvent e);

        /// <summary>
        /// Sends to participant from the server.
        /// </summary>
        /// <param name="e">E.</param>
        /// <param name="participant">Participant.</param>
        void SendToParticipant(NetworkEvent e, NetworkParticipant participant = null);

        /// <summary>
        /// Whether we are on a client connection.
        /// </summary>
        /// <value><c>true</c> if this instance is client; otherwise, <c>false</c>.</value>
        bool IsClient { get; }

        /// <summary>
        /// Whether we are on a server connection.
        /// </summary>
        /// <value><c>true</c> if this instance is server; otherwise, <c>false</c>.</value>
        bool IsServer { get; }
    }
}
