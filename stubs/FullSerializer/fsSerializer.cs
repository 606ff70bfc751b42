// Stand-in for FullSerializer's fsSerializer: object <-> fsData on Newtonsoft.Json, honouring fsObject/fsProperty,
// "$type" (full type name) where the runtime type differs from the declared type, enums by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    /// <summary>Serializes objects to fsData and back.</summary>
    public class fsSerializer
    {
        private readonly JsonSerializer json;

        public fsSerializer()
        {
            // These settings give no "$id"/"$ref" reference handling, so Newtonsoft's default
            // applies and serializing an object graph that loops back on itself fails with a
            // self-referencing loop error, unlike FullSerializer, which writes references for such
            // cycles.
            json = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new fsContractResolver(),
                TypeNameHandling = TypeNameHandling.Auto,
                SerializationBinder = new fsTypeBinder(),
                MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                DateParseHandling = DateParseHandling.None,
                Converters = { new StringEnumConverter() },
            });
        }

        /// <summary>Serializes instance as its declared type T ("$type" is written when the runtime type differs).</summary>
        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            data = null;
            try
            {
                var writer = new JTokenWriter();
                json.Serialize(writer, instance, typeof(T));
                data = new fsData(writer.Token);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail(string.Format("fsSerializer: serializing {0} failed: {1}", typeof(T), e.Message));
            }
        }

        /// <summary>Deserializes data into instance; a null instance is created (as "$type" names, or T).</summary>
        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            object obj = instance;
            fsResult result = TryDeserialize(data, typeof(T), ref obj);
            if (result.Succeeded)
            {
                instance = (T)obj;
            }
            return result;
        }

        /// <summary>
        /// Deserializes data as storageType into result. An existing result of the type the data names is filled in
        /// place (its collections are emptied first); otherwise a new object is made.
        /// </summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                JToken token = data.Token;
                if (token.Type == JTokenType.Null)
                {
                    result = null;
                    return fsResult.Success;
                }
                if (result != null && storageType.IsInstanceOfType(result) && !result.GetType().IsValueType
                    && (token is JObject || token is JArray) && NamedType(token, result.GetType()) == result.GetType())
                {
                    JToken content = token;
                    if (token is JObject && token["$type"] != null)
                    {
                        content = token.DeepClone();
                        ((JObject)content).Remove("$type");
                    }
                    using (var reader = new JTokenReader(content))
                    {
                        if (result is IList || result is IDictionary)
                        {
                            Clear(result);
                        }
                        json.Populate(reader, result);
                    }
                }
                else
                {
                    using (var reader = new JTokenReader(token))
                    {
                        result = json.Deserialize(reader, storageType);
                    }
                }
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail(string.Format("fsSerializer: deserializing {0} failed: {1}", storageType, e.Message));
            }
        }

        /// <summary>The type the data's "$type" names, or fallback when it names none.</summary>
        private static Type NamedType(JToken token, Type fallback)
        {
            JObject obj = token as JObject;
            string name = obj == null ? null : (string)obj["$type"];
            return name == null ? fallback : (fsTypeBinder.Find(name) ?? fallback);
        }

        internal static void Clear(object collection)
        {
            IList list = collection as IList;
            if (list != null)
            {
                if (!list.IsReadOnly && !list.IsFixedSize) list.Clear();
                return;
            }
            IDictionary dictionary = collection as IDictionary;
            if (dictionary != null && !dictionary.IsReadOnly)
            {
                dictionary.Clear();
                return;
            }
            MethodInfo clear = collection.GetType().GetMethod("Clear", Type.EmptyTypes);
            if (clear != null)
            {
                clear.Invoke(collection, null);
            }
        }
    }

    /// <summary>Writes "$type" as the full type name and finds it again in any loaded assembly.</summary>
    internal sealed class fsTypeBinder : ISerializationBinder
    {
        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = null;
            typeName = serializedType.FullName;
        }

        public Type BindToType(string assemblyName, string typeName)
        {
            Type type = Find(typeName);
            if (type == null)
            {
                throw new JsonSerializationException("fsSerializer: unknown $type " + typeName);
            }
            return type;
        }

        internal static Type Find(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null) return type;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null) return type;
            }
            return null;
        }
    }

    /// <summary>
    /// Member rules of FullSerializer: private members only with [fsProperty] or [SerializeField]; [NonSerialized]
    /// never; public fields unless OptIn; public properties with getter and setter in OptOut, only auto-properties
    /// in Default. Objects without a default constructor are made uninitialized; collections being filled in
    /// place are emptied first.
    /// </summary>
    internal sealed class fsContractResolver : DefaultContractResolver
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            if (!objectType.IsAbstract && !objectType.IsInterface && !objectType.IsValueType
                && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }

        protected override JsonArrayContract CreateArrayContract(Type objectType)
        {
            JsonArrayContract contract = base.CreateArrayContract(objectType);
            contract.OnDeserializingCallbacks.Add((o, context) => fsSerializer.Clear(o));
            return contract;
        }

        protected override JsonDictionaryContract CreateDictionaryContract(Type objectType)
        {
            JsonDictionaryContract contract = base.CreateDictionaryContract(objectType);
            contract.OnDeserializingCallbacks.Add((o, context) => fsSerializer.Clear(o));
            return contract;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            fsObjectAttribute fsObject = type.GetCustomAttribute<fsObjectAttribute>(true);
            fsMemberSerialization mode = fsObject == null ? fsMemberSerialization.Default : fsObject.MemberSerialization;

            var hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }

            var properties = new List<JsonProperty>();
            var names = new HashSet<string>();
            foreach (Type t in Enumerable.Reverse(hierarchy))
            {
                foreach (MemberInfo member in t.GetMembers(Declared).Where(m => m is FieldInfo || m is PropertyInfo))
                {
                    if (!Serialized(member, mode) || names.Contains(member.Name))
                    {
                        continue;
                    }
                    names.Add(member.Name);
                    JsonProperty property = CreateProperty(member, MemberSerialization.OptOut);
                    property.Readable = true;
                    property.Writable = member is FieldInfo ? !((FieldInfo)member).IsInitOnly : ((PropertyInfo)member).SetMethod != null;
                    properties.Add(property);
                }
            }
            // base classes first, then each class in declaration order
            return properties.OrderBy(p => hierarchy.IndexOf(p.DeclaringType)).ToList();
        }

        private static bool Serialized(MemberInfo member, fsMemberSerialization mode)
        {
            if (member.Name.Contains("<") || member.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }
            bool annotated = member.IsDefined(typeof(fsPropertyAttribute), true)
                || member.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");

            FieldInfo field = member as FieldInfo;
            if (field != null)
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) return false;
                return annotated || (mode != fsMemberSerialization.OptIn && field.IsPublic);
            }

            PropertyInfo property = (PropertyInfo)member;
            if (property.GetMethod == null || property.SetMethod == null || property.GetIndexParameters().Length > 0
                || typeof(Delegate).IsAssignableFrom(property.PropertyType))
            {
                return false;
            }
            if (annotated) return true;
            if (!property.GetMethod.IsPublic) return false;
            switch (mode)
            {
                case fsMemberSerialization.OptOut:
                    return true;
                case fsMemberSerialization.Default:
                    return property.GetMethod.IsDefined(typeof(CompilerGeneratedAttribute));
                default:
                    return false;
            }
        }
    }
}
