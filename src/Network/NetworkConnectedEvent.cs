namespace BRIREVAN.Network
{
    /// <summary>
    /// BRIREVAN.Network.NetworkConnectedEvent 
    /// </summary>

    public class NetworkConnectedEvent : NetworkEvent
    {
    }
}
