// Stand-in for UnityEngine.Resources and TextAsset: loads assets by path from the "Resources" folder next to the program.
//
// A path "A/B" (no extension, '/' separators) is looked up under Resources/ as:
//   A/B.txt, A/B.json, A/B.bytes, A/B.xml, A/B.csv   -> TextAsset (the file's text and bytes)
//   A/B.png                                        -> Texture2D, or a Sprite of the whole image (pivot centre, 100 px/unit)
//   A/B.prefab.json                                -> GameObject prefab: an inactive template outside any scene
//   A/B.asset.json                                 -> ScriptableObject asset (Awake/OnEnable called once loaded)
// An untyped Load tries the prefab, the asset, the image, then the text. Loaded assets are cached per path.
//
// Prefab file (one object; "children" nest the same shape; every key optional):
//   { "name": "GameManager", "active": true, "tag": "Untagged", "layer": 0,
//     "components": [ { "$type": "BRIREVAN.GameManager", "someField": 3, "list": [1, 2] },
//                     { "$type": "UnityEngine.Transform", "localPosition": { "x": 0, "y": 1, "z": 0 } } ],
//     "children": [ { "name": "Child", "components": [ ... ] } ] }
// Asset file: { "$type": "BRIREVAN.Products.Product", "someField": "value", ... }
//
// "$type" is a full type name (or a plain one when unique) in any loaded assembly. The other keys set fields
// (public or [SerializeField], private ones of base classes too) or public settable properties, with
// Newtonsoft.Json. A field holding a UnityEngine.Object takes a string: "./Child/Grandchild" (or ".")
// names an object of this prefab (its component of the field's type), any other string is a Resources path
// loaded with the field's type. A field holding an asset (ScriptableObject, AudioClip, Mesh, Material ...) may
// also take an inline object of its values, with or without "$type", e.g. "clip": { "name": "tap", "length": 0.2 }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            var o = LoadAny(path, type);
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(o) ? o : null;
        }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { loaded = Load(path, type) };
            r.Complete();
            return r;
        }
        /// <summary>Drops the cached text assets (they are read again on the next load).</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            foreach (var k in cache.Where(e => e.Value is TextAsset).Select(e => e.Key).ToArray()) cache.Remove(k);
            return AsyncOperation.Done();
        }

        internal static void Reset() => cache.Clear();

        static Object LoadAny(string path, Type type)
        {
            string file = Path.Combine(Root, path.Replace('\\', '/').TrimStart('/'));
            bool any = type == typeof(Object);
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                if (Cached(path + ".prefab.json", file + ".prefab.json", f => new PrefabReader().Build(JObject.Parse(File.ReadAllText(f)), Path.GetFileName(path))) is Object p) return p;
            if (any || typeof(ScriptableObject).IsAssignableFrom(type))
                if (Cached(path + ".asset.json", file + ".asset.json", f => new PrefabReader().Asset(JObject.Parse(File.ReadAllText(f)), type, Path.GetFileName(path))) is Object a) return a;
            if (any || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite))
            {
                var tex = (Texture2D)Cached(path + ".png", file + ".png", f => Texture2D.DecodePng(File.ReadAllBytes(f), Path.GetFileName(path)));
                if (tex != null && type == typeof(Sprite))
                    return Cached(path + ".sprite", file + ".png", f => { var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)); s.name = tex.name; return s; });
                if (tex != null) return tex;
            }
            if (any || type == typeof(TextAsset))
                foreach (var ext in TextExtensions)
                    if (Cached(path + ext, file + ext, f => new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) }) is Object t) return t;
            return null;
        }

        static Object Cached(string key, string file, Func<string, Object> read)
        {
            if (cache.TryGetValue(key, out var o) && o) return o;
            if (!File.Exists(file)) return null;
            return cache[key] = read(file);
        }

        /// <summary>Builds prefab templates and assets from their JSON descriptions.</summary>
        sealed class PrefabReader : JsonConverter
        {
            GameObject root;
            readonly JsonSerializer serializer;

            public PrefabReader()
            {
                serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new FieldsResolver(), Converters = { this } });
            }

            internal GameObject Build(JObject json, string defaultName)
            {
                var fill = new List<(object target, JObject values)>();
                bool was = Engine.BuildingTemplate;
                Engine.BuildingTemplate = true;
                try { root = Make(json, defaultName, null, fill); }
                finally { Engine.BuildingTemplate = was; }
                foreach (var (target, values) in fill) Populate(target, values);
                return root;
            }

            GameObject Make(JObject json, string defaultName, Transform parent, List<(object, JObject)> fill)
            {
                var go = new GameObject((string)json["name"] ?? defaultName);
                go.tag = (string)json["tag"] ?? go.tag;
                go.layer = (int?)json["layer"] ?? 0;
                go.activeSelfFlag = (bool?)json["active"] ?? true;
                if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
                foreach (JObject c in json["components"] ?? new JArray())
                {
                    var type = TypeOf(c, null);
                    var component = type == typeof(Transform) ? go.transform : go.GetComponent(type) is Transform t && type == typeof(RectTransform) ? t : go.AddComponent(type);
                    fill.Add((component, c));
                }
                foreach (JObject child in json["children"] ?? new JArray()) Make(child, "GameObject", go.transform, fill);
                return go;
            }

            internal Object Asset(JObject json, Type requested, string name)
            {
                var so = (ScriptableObject)Cloner.New(TypeOf(json, typeof(ScriptableObject).IsAssignableFrom(requested) ? requested : null));
                so.name = name;
                Populate(so, json);
                Messages.Send(so, "Awake", null);
                Messages.Send(so, "OnEnable", null);
                return so;
            }

            static Type TypeOf(JObject json, Type fallback)
            {
                var name = (string)json["$type"];
                if (name == null) return fallback ?? throw new JsonException("A component or asset lacks \"$type\": " + json);
                return Cloner.FindType(name) ?? throw new JsonException("Unknown type in Resources file: " + name);
            }

            void Populate(object target, JObject values)
            {
                var copy = (JObject)values.DeepClone();
                copy.Remove("$type");
                using (var reader = copy.CreateReader()) serializer.Populate(reader, target);
            }

            public override bool CanWrite => false;
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                switch (token.Type)
                {
                    case JTokenType.Null: return null;
                    case JTokenType.Object when typeof(ScriptableObject).IsAssignableFrom(objectType): return Asset((JObject)token, objectType, "");
                    case JTokenType.Object when !typeof(Component).IsAssignableFrom(objectType) && objectType != typeof(GameObject):
                        var asset = (Object)Cloner.New(TypeOf((JObject)token, objectType));
                        Populate(asset, (JObject)token);
                        return asset;
                    case JTokenType.String:
                        var s = (string)token;
                        if (s != "." && !s.StartsWith("./")) return Load(s, objectType);
                        var t = s == "." ? root.transform : root.transform.Find(s.Substring(2));
                        if (t == null) throw new JsonException("No object at " + s + " in prefab " + root.name);
                        return objectType.IsInstanceOfType(t.gameObject) ? t.gameObject : (object)t.GetComponent(objectType);
                }
                throw new JsonException($"Can't read {token} as a {objectType.Name}");
            }
        }

        /// <summary>Fields as Unity serializes them (public or [SerializeField]), plus public settable properties.</summary>
        sealed class FieldsResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType) =>
                typeof(Object).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                if (type.Assembly == typeof(object).Assembly) return base.CreateProperties(type, memberSerialization);
                var props = new List<JsonProperty>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    var members = t.GetFields(flags).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly).Cast<MemberInfo>()
                        .Concat(t.GetProperties(flags).Where(p => p.SetMethod?.IsPublic == true && p.GetIndexParameters().Length == 0));
                    foreach (var m in members)
                    {
                        if (props.Any(p => p.PropertyName == m.Name)) continue;
                        var p = base.CreateProperty(m, memberSerialization);
                        p.PropertyName = m.Name; p.Ignored = false; p.Writable = true; p.Readable = true;
                        if (m is FieldInfo f && !f.IsPublic) p.ValueProvider = new ReflectionValueProvider(f);
                        props.Add(p);
                    }
                }
                return props;
            }
        }
    }

    /// <summary>Text or bytes loaded from a Resources file.</summary>
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => new StreamReader(new MemoryStream(data), System.Text.Encoding.UTF8, true).ReadToEnd();
        public override string ToString() => text;
    }
}
