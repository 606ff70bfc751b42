namespace BRIREVAN.Network.Unity
{
    using UnityEngine.Networking;

    /// <summary>
    /// BRIREVAN.Network.Unity.NetworkClientExtension 
    /// </summary>

    public static class NetworkClientExtension
    {
        // Debugging Tool
        // Takes an instance of NetworkClient and returns a string describing some of its internals
        public static string Inspect(this NetworkClient client)
        {
            if (client == null)
            {
                // A null client gives null, so callers can format it without a check.
                return null;
            }

            // allClients is static and counts every NetworkClient, not just this one.
            var count = NetworkClient.allClients != null ? NetworkClient.allClients.Count : 0;
            return string.Format("NetworkClient allClients.Count {0}, isConnected {1}, connection {2}", count, client.isConnected, client.connection);
        }
    }
}
