/*
 * Raised locally when a participant joins, carrying the new participant's Id in the same form
 * FindParticipant accepts.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkParticipantAddedEvent 
    /// </summary>

    public class NetworkParticipantAddedEvent : NetworkEvent
    {
        // ParticipantId
        [fsProperty]
        public string ParticipantId { get; set; }

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, ParticipantId {1}", base.ToString(), ParticipantId);
        }
    }
}
