using System.Collections.Generic;

namespace BRIREVAN.Network
{
    public interface INetworkController
    {
        // ServerAddress
        string ServerAddress { get; set; }

        // Port
        int Port { get; set; }

        // MaxConnections
        int MaxConnections { get; set; }

        // State
        NetworkState State { get; }

        // IsClient
        bool IsClient { get; }

        // IsServer
        bool IsServer { get; }

        // Participant - local instance
        NetworkParticipant Participant { get; set; }

        // Participants - all instances on network
        List<NetworkParticipant> Participants { get; set; }

        // Initialize()
        void Initialize();

        // StartServer()
        void StartServer();

        // StartClient()
        void StartClient();

        // Disconnect()
        void Disconnect();

        // FindParticipant()
        NetworkParticipant FindParticipant(string id);

        // SendToServer() 
        void SendToServer(NetworkEvent e);

        // SendToParticipant() 
        void SendToParticipant(NetworkEvent e, NetworkParticipant participant = null);

    }
}
