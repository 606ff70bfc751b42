// Stand-in for UnityEngine.GameObject: a named holder of components in the Transform hierarchy of a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isTemplate;       // a loaded prefab: outside any scene, no lifecycle calls
        internal int sceneHandle;
        Transform ownTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, (Type[])null) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            Engine.Register(this);
            if (components != null) foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool transformOnly)
        {
            this.name = name;
            isTemplate = Engine.BuildingTemplate;
            sceneHandle = SceneManagement.SceneManager.CurrentHandle;
            ownTransform = new Transform();
            ownTransform.go = this;
            components.Add(ownTransform);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (ownTransform.parent == null || ownTransform.parent.go.activeInHierarchy);
        public SceneManagement.Scene scene => new SceneManagement.Scene(ownTransform.root.go.sceneHandle);
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>True when components here take part in the frame loop.</summary>
        internal bool IsLive => !destroyed && !isTemplate && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            Engine.ChangeActive(this, () => activeSelfFlag = value);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return ownTransform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(RectTransform)))
            {
                var rt = (RectTransform)Activator.CreateInstance(type, true);
                ownTransform.CopyTo(rt);
                ReplaceTransform(rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }
        internal void ReplaceTransform(Transform t)
        {
            t.go = this;
            components[components.IndexOf(ownTransform)] = t;
            var old = ownTransform;
            ownTransform = t;
            old.HandOverTo(t);
            old.destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => ComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => ComponentsInChildren(type, includeInactive).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false) => ComponentsInParent(type, includeInactive).FirstOrDefault();

        internal IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in GetComponents(type)) yield return c;
            foreach (var child in ownTransform.children.ToArray())
                foreach (var c in child.go.ComponentsInChildren(type, includeInactive)) yield return c;
        }
        internal IEnumerable<Component> ComponentsInParent(Type type, bool includeInactive)
        {
            for (var t = ownTransform; t != null; t = t.parent)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (var c in t.go.GetComponents(type)) yield return c;
        }

        /// <summary>Every object of the hierarchy under (and including) this one, parents first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in ownTransform.children.ToArray())
                foreach (var g in child.go.Tree()) yield return g;
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                bool rooted = name.StartsWith("/");
                var parts = name.Trim('/').Split('/');
                foreach (var root in Engine.LiveRoots())
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (rooted) return null;
                foreach (var go in Engine.LiveObjects())
                {
                    if (!go.activeInHierarchy || go.name != parts[0]) continue;
                    var t = go.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag just finds nothing here, while Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal override void DestroyNow() => Engine.DestroyGameObject(this);
    }
}
