/*
 * Reports a new connection with its connection id, remote address and player id, all marked for
 * FullSerializer. NetworkController turns these values into a NetworkParticipant whose Id is the
 * connection id and adds it to its participant list.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkParticipantConnectedEvent 
    /// </summary>

    public class NetworkParticipantConnectedEvent : NetworkEvent
    {
        // CONSTRUCTORS
        // ==============================
        public NetworkParticipantConnectedEvent()
        {
        }

        // PROPERTIES
        // ==============================

        // ConnectionId
        [fsProperty]
        public string ConnectionId { get; set; }

        // Address
        [fsProperty]
        public string Address { get; set; }

        // PlayerId
        [fsProperty]
        public string PlayerId { get; set; }

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, ConnectionId {1}, PlayerId {2}, Address {3}", base.ToString(), ConnectionId, PlayerId, Address);
        }
    }
}
