/*
 * Reports a dropped connection by connection id, with the player id alongside. NetworkController
 * removes the participant whose Id equals ConnectionId and raises a removed event. ToString shows
 * only the connection id.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkParticipantDisconnectedEvent 
    /// </summary>

    public class NetworkParticipantDisconnectedEvent : NetworkEvent
    {
        // CONSTRUCTORS
        // ==============================
        public NetworkParticipantDisconnectedEvent()
        {
        }

        // PROPERTIES
        // ==============================

        // ConnectionId
        [fsProperty]
        public string ConnectionId { get; set; }

        // PlayerId
        [fsProperty]
        public string PlayerId { get; set; }

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, ConnectionId {1}", base.ToString(), ConnectionId);
        }
    }
}
