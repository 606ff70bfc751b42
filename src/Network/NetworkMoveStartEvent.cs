namespace BRIREVAN.Network
{
    /// <summary>
    /// BRIREVAN.Network.NetworkMoveStartEvent 
    /// </summary>

    public class NetworkMoveStartEvent : NetworkEvent
    {
    }
}
