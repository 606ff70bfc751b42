/*
 * Base class for events sent over the network, adding sender and receiver ids to the shared Event
 * type. From and To start null and are marked for FullSerializer. NetworkManager reads through to
 * the shared NetworkManager.Instance instead of storing a reference.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;
    using global::BRIREVAN.Events;

    /// <summary>
    /// BRIREVAN.Network.NetworkEvent 
    /// </summary>

    [fsObject(MemberSerialization = fsMemberSerialization.OptOut)]
    public class NetworkEvent : Event
    {
        // CONSTRUCTORS
        // ==============================
        public NetworkEvent()
        {
            From = null;
            To = null;
        }

        // PROPERTIES
        // ==============================

        // NetworkManager
        public NetworkManager NetworkManager
        {
            get
            {
                return NetworkManager.Instance;
            }
        }

        // From
        [fsProperty]
        public string From { get; set; }

        // To
        [fsProperty]
        public string To { get; set; }

        // METHODS
        // ==============================

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, From {1}, To {2}", base.ToString(), From, To);
        }
    }
}
