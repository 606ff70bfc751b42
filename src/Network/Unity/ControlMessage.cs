/*
 * Unity network message with one string field that carries compressed JSON events; Serialize
 * writes and Deserialize reads that single string, so both must keep the same fields in the same
 * order.
 */
namespace BRIREVAN.Network.Unity
{
    using UnityEngine.Networking;

    /// <summary>
    /// BRIREVAN.Network.Unity.ControlMessage
    /// </summary>

    public class ControlMessage : MessageBase
    {
        // PROPERTIES
        // ==============================
        public string message;

        // METHODS
        // ==============================

        // Serialize()
        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(message);
        }

        // Deserialize()
        public override void Deserialize(NetworkReader reader)
        {
            message = reader.ReadString();
        }
    }
}
