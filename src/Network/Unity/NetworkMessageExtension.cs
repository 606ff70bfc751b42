namespace BRIREVAN.Network.Unity
{
    using UnityEngine.Networking;

    /// <summary>
    /// BRIREVAN.Network.Unity.NetworkMessageExtension 
    /// </summary>

    public static class NetworkMessageExtension
    {
        // Debugging Tool
        // Takes an instance of NetworkMessage and returns a string describing some of its internals
        public static string Inspect(this NetworkMessage msg)
        {
            if (msg == null)
            {
                return null;
            }

            // The custom Control type is shown by name; other types show their number.
            string messageType = msg.msgType == Protocol.Control ? "Control" : msg.msgType.ToString();
            
            return string.Format("msgType {0}, conn {1}", messageType, msg.conn);
        }
    }
}
