/*
 * Network event carrying a NetworkParticipantState value, marked for FullSerializer, the same type
 * NetworkParticipant stores in its State property; ToString appends it to the base description.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkParticipantStateEvent 
    /// </summary>

    public class NetworkParticipantStateEvent : NetworkEvent
    {
        // CONSTRUCTORS
        // ==============================
        public NetworkParticipantStateEvent()
        {
        }

        // PROPERTIES
        // ==============================

        // State
        [fsProperty]
        public NetworkParticipantState State { get; set; }

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, State {1}", base.ToString(), State);
        }
    }
}
