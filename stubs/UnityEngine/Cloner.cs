// Stand-in for Unity's Instantiate: copies an object tree with the field values Unity would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Clones objects as Unity's Instantiate does: every GameObject under the original, its components, and their
    /// serialized fields (public or [SerializeField], of serializable types; every field of the engine's own
    /// stand-in types). References to objects inside the cloned tree point to the clones; others are shared.
    /// </summary>
    internal static class Cloner
    {
        static readonly Assembly StubsAssembly = typeof(Object).Assembly;
        static readonly HashSet<Type> CoreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var tree = source.Tree().ToArray();
            foreach (var g in tree)
            {
                var ng = new GameObject(g.name, true) { tag = g.tag, layer = g.layer, isTemplate = false };
                ng.activeSelfFlag = g.activeSelfFlag;
                map[g] = ng;
                foreach (var c in g.components)
                {
                    if (c is Transform t)
                    {
                        if (t is RectTransform) ng.ReplaceTransform(new RectTransform());
                        t.CopyTo(ng.transform);
                        map[t] = ng.transform;
                        continue;
                    }
                    var nc = (Component)New(c.GetType());
                    nc.go = ng;
                    if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                    ng.components.Add(nc);
                    map[c] = nc;
                }
            }
            foreach (var g in tree.Skip(1))
            {
                var nt = ((GameObject)map[g]).transform;
                nt.parentT = (Transform)map[g.transform.parent];
                nt.parentT.children.Add(nt);
            }
            foreach (var g in tree)
                foreach (var c in g.components) CopyFields(c, map[c], map, 0);

            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            if (parent != null) { root.transform.parentT = parent; parent.children.Add(root.transform); }
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            else if (worldSpace || parent == null) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }

            var clones = tree.Select(g => (GameObject)map[g]).ToArray();
            Engine.Deferred(() => { foreach (var g in clones) { g.sceneHandle = SceneManagement.SceneManager.CurrentHandle; Engine.Register(g); } });
            return (Object)map[original];
        }

        internal static object New(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (var t = from.GetType(); t != null && t != typeof(object) && !CoreTypes.Contains(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == StubsAssembly;
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType, engineType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        static bool IsSystem(Type t) => t.Assembly == typeof(object).Assembly || t.Namespace?.StartsWith("System") == true;

        static bool Serializable(Type t, bool engineType)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), engineType);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], engineType);
            // Any value type from System passes, so a field such as a DateTime or decimal is
            // copied to the clone here, though Unity's serializer does not carry such fields over.
            if (IsSystem(t)) return t.IsValueType;
            if (t.IsInterface || t.IsAbstract) return engineType;
            return engineType || t.Assembly == StubsAssembly || t.IsDefined(typeof(SerializableAttribute), false) || t.IsSerializable;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(CopyValue(e, map, depth));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsValueType || IsSystem(type) || typeof(Delegate).IsAssignableFrom(type)) return v;
            // A plain object met again maps to its single copy, so shared references and cycles
            // survive the clone. Unity's serializer stores such classes by value, giving each
            // referencing field its own separate copy after Instantiate.
            if (map.TryGetValue(v, out var seen)) return seen;
            if (depth > 10) return null;
            var copy = New(type);
            map[v] = copy;
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        /// <summary>Finds a type by full (or plain) name across the loaded assemblies.</summary>
        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                if (asm.GetType(name) is Type t) return t;
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(t => t.Name == name);
        }
    }
}
