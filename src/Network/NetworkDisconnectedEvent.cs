namespace BRIREVAN.Network
{
    /// <summary>
    /// BRIREVAN.Network.NetworkDisconnectedEvent 
    /// </summary>

    public class NetworkDisconnectedEvent : NetworkEvent
    {
    }
}
