// Stand-in for UnityEngine.Networking.NetworkManager and NetworkManagerHUD: the settings component of a UNET game and its on-screen panel.
namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public bool dontDestroyOnLoad = true;
        public bool autoCreatePlayer = true;

        /// <summary>Keeps the manager across scene loads when dontDestroyOnLoad is set.</summary>
        private void Awake()
        {
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>Unity draws connect buttons with it while showGUI is set; there is no renderer here.</summary>
    [RequireComponent(typeof(NetworkManager))]
    public class NetworkManagerHUD : MonoBehaviour
    {
        public bool showGUI = true;
    }
}
