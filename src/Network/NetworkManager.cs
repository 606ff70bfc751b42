namespace BRIREVAN.Network
{
    using UnityEngine;
    using BRIREVAN.Players;

    /// <summary>
    /// BRIREVAN.Network.NetworkManager
    /// Holds the network mode chosen on the LAN screens and the network controller (a
    /// NetworkController on this object or a child), and tells which players this peer owns.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        // PRIVATE
        // ==============================
        private static NetworkManager instance;
        private INetworkController networkController;

        // PROPERTIES
        // ==============================

        // Instance - found with FindObjectOfType and cached; null when none exists
        public static NetworkManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
                }
                return instance;
            }
        }

        // NetworkController
        public INetworkController NetworkController
        {
            get
            {
                if (networkController == null)
                {
                    networkController = GetComponentInChildren<NetworkController>();
                }
                return networkController;
            }
        }

        // Mode - Server for the host, Client for a peer that joins
        public NetworkMode Mode { get; set; }

        // METHODS
        // ==============================

        // IsOwner() - true for the player of this peer's own participant
        public bool IsOwner(IPlayer player)
        {
            NetworkParticipant participant = NetworkController != null ? NetworkController.Participant : null;
            return player != null && participant != null && player.Id == participant.PlayerId;
        }
    }
}
