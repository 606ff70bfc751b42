/*
 * Network event carrying a player's move as a player id plus source and destination Coordinate
 * values; all three are marked for FullSerializer, and ToString appends them to the base
 * description.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkMoveEvent 
    /// </summary>

    public class NetworkMoveEvent : NetworkEvent
    {
        // PlayerId
        [fsProperty]
        public string PlayerId { get; set; }

        // MoveFrom
        [fsProperty]
        public Coordinate MoveFrom { get; set; }

        // MoveTo
        [fsProperty]
        public Coordinate MoveTo { get; set; }

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, PlayerId {1}, MoveFrom {2}, MoveTo {3}", base.ToString(), PlayerId, MoveFrom, MoveTo);
        }
    }
}
