// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: parts of a GameObject, driven by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        /// <summary>
        /// After the component is destroyed this still returns its object; in Unity, reading
        /// gameObject of a destroyed component throws MissingReferenceException.
        /// </summary>
        public GameObject gameObject => go;
        public virtual Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);

        internal override void DestroyNow() => Engine.DestroyComponent(this);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Enabling or disabling calls OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag != value) { enabledFlag = value; Engine.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled => enabledFlag && !destroyed && go != null && go.IsLive;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine, null);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, null, routine);
        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}
