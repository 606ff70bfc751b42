using System.Collections.Generic;
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN
{
    /// <summary>
    /// Keeps inactive copies of prefabs by key, the Resources path of the prefab (e.g.
    /// "Zen/TextBark"), so that short-lived objects are reused rather than created and destroyed.
    /// A scene object; it raises ObjectPoolCreateEvent on Start so that users enabled before it
    /// can fill their pools.
    /// </summary>
    public class ObjectPool : BehaviourBase
    {
        private static ObjectPool instance;

        private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
        /// <summary>
        /// Key of every object made by the pool, so Recycle knows where it goes back.
        /// </summary>
        private readonly Dictionary<GameObject, string> keys = new Dictionary<GameObject, string>();

        /// <summary>
        /// The pool in the loaded scenes, or null when there is none.
        /// </summary>
        public static ObjectPool Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(ObjectPool)) as ObjectPool;
                }
                return instance;
            }
        }

        protected virtual void Start()
        {
            Events.Raise(new ObjectPoolCreateEvent());
        }

        /// <summary>
        /// Loads the prefab at key and makes count inactive copies. Does nothing when the pool for
        /// key already exists.
        /// </summary>
        public void CreatePool(string key, int count)
        {
            if (pools.ContainsKey(key))
            {
                return;
            }

            GameObject prefab = Resources.Load(key) as GameObject;
            if (prefab == null)
            {
                Log.Error(string.Format("ObjectPool.CreatePool(key: {0}) prefab not found", key));
                return;
            }

            prefabs[key] = prefab;
            pools[key] = new Stack<GameObject>();
            for (int i = 0; i < count; i++)
            {
                Recycle(Create(key));
            }
        }

        /// <summary>
        /// An active object from the pool of key; a new copy when the pool is empty. Null when
        /// the prefab cannot be loaded.
        /// </summary>
        public GameObject Spawn(string key)
        {
            CreatePool(key, 0);
            Stack<GameObject> pool;
            if (!pools.TryGetValue(key, out pool))
            {
                return null;
            }

            GameObject go = pool.Count > 0 ? pool.Pop() : Create(key);
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Deactivates the object and puts it back under the pool. An object the pool did not
        /// make is destroyed.
        /// </summary>
        public void Recycle(GameObject go)
        {
            string key;
            if (!keys.TryGetValue(go, out key))
            {
                Destroy(go);
                return;
            }

            go.SetActive(false);
            go.transform.SetParent(transform, false);
            pools[key].Push(go);
        }

        private GameObject Create(string key)
        {
            GameObject go = Instantiate(prefabs[key]);
            go.name = prefabs[key].name;
            keys[go] = key;
            return go;
        }
    }
}
