using UnityEngine;

namespace BRIREVAN
{
    /// <summary>
    /// Component of which only the first instance lives: it survives scene loads and is the one
    /// Instance returns. Instances awakened after it are destroyed. Nothing is created on demand,
    /// so Instance is null until the first one has awakened.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        /// <summary>
        /// Claims Instance and runs Initialize once, for the first instance only.
        /// </summary>
        protected virtual void Awake()
        {
            if (Instance == null)
            {
                Instance = this as T;
                DontDestroyOnLoad(gameObject);
                Initialize();
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Called once from Awake of the instance that became Instance.
        /// </summary>
        protected virtual void Initialize()
        {
        }
    }
}
