/*
 * Network event carrying an int CRC, marked for FullSerializer, the same kind of value
 * NetworkParticipant keeps in its CRC property; ToString appends it to the base description.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkParticipantReadyEvent 
    /// </summary>

    public class NetworkParticipantReadyEvent : NetworkEvent
    {
        // CONSTRUCTORS
        // ==============================
        public NetworkParticipantReadyEvent()
        {
        }

        // PROPERTIES
        // ==============================

        // CRC
        [fsProperty]
        public int CRC { get; set; }

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, CRC {1}", base.ToString(), CRC);
        }
    }
}
