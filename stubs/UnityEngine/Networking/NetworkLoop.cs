// Stand-in plumbing for UnityEngine.Networking: delivers queued network messages to their handlers on the main thread each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    internal static class NetworkLoop
    {
        /// <summary>Attaches Pump to the engine's frame (once) when a server or client starts.</summary>
        internal static void Hook()
        {
            Engine.BeforeUpdate -= Pump;
            Engine.BeforeUpdate += Pump;
        }

        /// <summary>Stops the server and every client (the host's engine reset).</summary>
        internal static void Reset()
        {
            NetworkServer.Shutdown();
            foreach (var client in NetworkClient.allClients.ToArray()) client.Shutdown();
        }

        /// <summary>Server messages first, then each client's, as Unity's network update does.</summary>
        internal static void Pump()
        {
            if (NetworkServer.active) NetworkServer.Dispatch();
            foreach (var client in NetworkClient.allClients.ToArray()) client.Dispatch();
        }

        internal static void Invoke(Dictionary<short, NetworkMessageDelegate> handlers, NetworkMessage msg)
        {
            if (!handlers.TryGetValue(msg.msgType, out var handler))
            {
                if (msg.msgType > MsgType.Error) Debug.LogError("Unknown message ID " + msg.msgType + " conn: " + msg.conn);
                return;
            }
            try { handler(msg); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
