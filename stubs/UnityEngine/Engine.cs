// Stand-in for the Unity player loop: the objects of the running scenes, the lifecycle calls and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static int deferDepth;

        /// <summary>Set while Resources builds a prefab: objects made then are inactive templates.</summary>
        internal static bool BuildingTemplate;
        internal static event Action BeforeUpdate;

        /// <summary>Ends the run as the player does when it quits: live objects get OnDisable and OnDestroy.</summary>
        internal static void Reset()
        {
            foreach (var root in LiveRoots().ToArray()) DestroyGameObject(root);
            objects.Clear(); toDestroy.Clear(); deferred.Clear(); deferDepth = 0; BuildingTemplate = false; BeforeUpdate = null;
            Coroutines.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (go.isTemplate) return;
            objects.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToArray();
        internal static IEnumerable<GameObject> LiveRoots() => LiveObjects().Where(g => g.transform.parent == null);

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                else foreach (var c in go.GetComponents(type)) yield return c;
            }
        }

        // ---- lifecycle ----
        /// <summary>Objects built by a scene builder get Awake/OnEnable once the builder has wired them.</summary>
        internal static void Deferred(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth > 0) return;
            var list = deferred.ToArray(); deferred.Clear();
            foreach (var g in list) if (g.IsLive) Activate(g);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && deferDepth == 0 && c.go.IsLive) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.IsLive) return;
            if (!mb.awoken) { mb.awoken = true; Messages.Send(mb, "Awake", null); }
            if (mb.enabledFlag && !mb.onEnableCalled && !mb.destroyed && mb.go.IsLive)
            {
                mb.onEnableCalled = true;
                Messages.Send(mb, "OnEnable", null);
            }
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Messages.Send(mb, "OnDisable", null);
        }

        static void Activate(GameObject g)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!g.IsLive) return;
                Awaken(mb);
            }
        }

        /// <summary>Applies a change that may switch objects of the hierarchy on or off, and calls their messages.</summary>
        internal static void ChangeActive(GameObject go, Action change)
        {
            var tree = go.Tree().ToArray();
            var before = tree.Select(g => g.IsLive).ToArray();
            change();
            for (int i = 0; i < tree.Length; i++)
            {
                var g = tree[i];
                bool now = g.IsLive;
                if (now == before[i]) continue;
                if (now) { if (deferDepth == 0) Activate(g); }
                else
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        Disable(mb);
                        Coroutines.StopAll(mb);
                    }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.go.IsLive || deferDepth > 0) return;
            if (mb.enabledFlag) Awaken(mb);
            else Disable(mb);
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float at) => toDestroy.Add((obj, at));

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            var tree = go.Tree().ToArray();
            foreach (var g in tree)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Disable(mb);
            foreach (var g in tree.Reverse())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    Coroutines.StopAll(mb);
                    if (mb.awoken && !mb.destroyed) { mb.destroyed = true; Messages.Send(mb, "OnDestroy", null); }
                }
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
            foreach (var g in tree)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                Coroutines.StopAll(mb);
                bool awoken = mb.awoken;
                mb.destroyed = true;
                if (awoken) Messages.Send(mb, "OnDestroy", null);
            }
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        // ---- the frame ----
        internal static void Frame()
        {
            // What the host did between frames happened, for the game, in the frame before: its
            // Destroy calls are carried out before this frame starts.
            DestroyDue();
            SceneManagement.SceneManager.ProcessPending();
            Time.Advance();
            Input.NextFrame();
            BeforeUpdate?.Invoke();

            var live = LiveBehaviours();
            foreach (var mb in live)
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Messages.Find(mb.GetType(), "Start", 0) is MethodInfo start)
                    {
                        var r = Messages.Invoke(mb, start, null);
                        if (r is IEnumerator routine) mb.StartCoroutine(routine);
                    }
                }
            if (Time.frameCount == 1) Broadcast("OnApplicationFocus", true);     // the player starts focused
            // FixedUpdate runs exactly once per frame here, and physics steps by the frame's
            // deltaTime; Unity runs FixedUpdate zero or more times per frame, each on the fixed
            // time step.
            foreach (var mb in live) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "FixedUpdate", null);
            Physics.Step(Time.deltaTime);
            foreach (var mb in live) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update", null);
            Coroutines.Resume(false);
            foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "LateUpdate", null);
            // End-of-frame coroutines resume here, before this frame's due Destroy calls are
            // carried out below; in Unity, objects destroyed during the frame are already gone
            // when WaitForEndOfFrame resumes, since Destroy takes effect before rendering.
            Coroutines.Resume(true);

            DestroyDue();
            SceneManagement.SceneManager.ProcessPending();
        }

        /// <summary>Carries out the Destroy calls that are due.</summary>
        static void DestroyDue()
        {
            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToArray())
            {
                toDestroy.Remove(d);
                Object.DestroyImmediate(d.obj);
            }
        }

        static MonoBehaviour[] LiveBehaviours() =>
            objects.Where(g => g.IsLive).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>Sends a message to every live behaviour (OnApplicationFocus, OnApplicationPause, OnApplicationQuit).</summary>
        internal static void Broadcast(string message, object arg)
        {
            foreach (var mb in LiveBehaviours()) if (mb.awoken && !mb.destroyed) Messages.Send(mb, message, arg);
        }
    }

    /// <summary>Finds and calls the engine's messages (Awake, Update ...) by name on any access level, base classes included.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
            return cache[key] = m;
        }

        /// <summary>Calls the named method if the object has one; returns whether it had.</summary>
        internal static bool Send(object target, string name, object arg)
        {
            var m = Find(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return false;
            Invoke(target, m, arg == null ? null : new[] { arg });
            return true;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException, target as Object); return null; }
        }
    }
}
