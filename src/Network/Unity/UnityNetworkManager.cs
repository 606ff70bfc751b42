/*
 * Configures UNet's NetworkManager so that it is not kept across scene loads and does not spawn
 * player objects, then runs the base initialization.
 */
using BRIREVAN.Events;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;

namespace BRIREVAN.Network.Unity {
    public class UnityNetworkManager : UnityEngine.Networking.NetworkManager {
        public UnityNetworkManager() {
        }

        /// <summary>
        /// Declaring Awake here hides the base one, so the base non-public Awake is invoked by
        /// reflection after the two flags are set. If it is not found, the call is skipped.
        /// </summary>
        protected void Awake() {
            dontDestroyOnLoad = false;
            autoCreatePlayer = false;

            // Internal method:  NetworkManager.Awake()
            Type mt = typeof(UnityEngine.Networking.NetworkManager);
            MethodInfo mi = mt.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
            mi?.Invoke(this, null);
        }
    }
}
