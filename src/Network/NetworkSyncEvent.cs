namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkSyncEvent 
    /// </summary>

    public class NetworkSyncEvent : NetworkEvent
    {
        // CONSTRUCTORS
        // ==============================
        public NetworkSyncEvent()
        {
        }

        // PROPERTIES
        // ==============================

        // Snapshot
        [fsProperty]
        public string Snapshot { get; set; }
    }
}
