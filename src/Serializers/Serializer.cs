/*
 * Converts objects to and from JSON through one shared FullSerializer instance, turning each
 * failed result into a thrown exception rather than a partial value. Deserialize either builds a
 * new value or fills a given instance. TypeNameHandler is a Newtonsoft.Json binder that writes
 * types by full name without an assembly. When reading, it looks the name up with Type.GetType and
 * then in each loaded assembly.
 */
namespace BRIREVAN.Serializers
{
    using FullSerializer;
    using System;
    using BRIREVAN.Events;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using UnityEngine;

    /// <summary>
    /// Json serializer.
    /// </summary>
    public static class JsonSerializer
    {
        /// <summary>
        /// The fsSerializer wrapper.
        /// </summary>
        public static readonly fsSerializer serializer = new fsSerializer();

        /// <summary>
        /// Serialize object
        /// </summary>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        /// <param name="value">value to serialize.</param>
        /// <param name="prettyPrint">serialize prettyprint if <c>true</c>.</param>
        public static string Serialize<T>(T value, bool prettyPrint = true)
        {
            fsData data;
            fsResult result = serializer.TrySerialize(value, out data);

            if (result.Failed)
            {
                // A failed result throws instead of returning a string.
                throw result.AsException;
            }
            else if (prettyPrint)
            {
                return fsJsonPrinter.PrettyJson(data);
            }
            else
            {
                return fsJsonPrinter.CompressedJson(data);
            }
        }

        /// <summary>
        /// Deserialize the specified type and json.
        /// </summary>
        /// <returns>The deserializeed object.</returns>
        /// <param name="json">json.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T Deserialize<T>(string json)
        {
            // Null and empty input are rejected before parsing with an InvalidOperationException
            // rather than a parser error.
            if (string.IsNullOrEmpty(json))
            {
                throw new InvalidOperationException("attempt to deserialize empty/null json");
            }

            fsData data;
            fsResult result = fsJsonParser.Parse(json, out data);

            if (result.Failed)
            {
                throw result.AsException;
            }

            // Starts from default(T), which is null for reference types and zero-like for value
            // types; TryDeserialize writes the result back through ref.
            T value = default(T);

            result = serializer.TryDeserialize(data, ref value);
            if (result.Failed)
            {
                throw result.AsException;
            }

            return value;
        }

        /// <summary>
        /// Deserialize the specified type and json into an existing instance.
        /// </summary>
        /// <returns>The deserializeed object.</returns>
        /// <param name="json">json.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        /// <param name="instance">the instance to deserialize into.</param>
        public static T Deserialize<T>(string json, ref T instance)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new InvalidOperationException("attempt to deserialize empty/null json");
            }

            fsData data;
            fsResult result = fsJsonParser.Parse(json, out data);

            if (result.Failed)
            {
                throw result.AsException;
            }
            // Boxing into object lets the non-generic TryDeserialize take a runtime type. For a
            // value type T this boxes a copy, and the caller's instance is never reassigned here,
            // so only the returned value carries the result.
            object obj = instance;

            result = serializer.TryDeserialize(data, typeof(T), ref obj);
            if (result.Failed)
            {
                throw result.AsException;
            }

            return (T)obj;
        }
    }

    /// <summary>
    /// Type name handler.
    /// </summary>
    public class TypeNameHandler : DefaultSerializationBinder
    {
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            Debug.Log(string.Format("TypeNameHandler.BindToName(serializedType: {0} ...)", serializedType));
            // A null assembly name leaves only the full type name, e.g. System.String for a
            // string, so the JSON carries no assembly identity.
            assemblyName = null;
            typeName = serializedType.FullName;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Debug.Log(string.Format("TypeNameHandler.BindToType(assemblyName{0}, typeName: {1})", assemblyName, typeName));
            Type type = null;

            // Type.GetType with a name lacking an assembly searches only the calling assembly and
            // the core library, so other types fall through to the loop below.
            type = Type.GetType(typeName);
            if (type != null) return type;

            Debug.Log(string.Format("TypeNameHandler.BindToType(assemblyName{0}, typeName: {1}) digging deeper", assemblyName, typeName));
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // The first loaded assembly that defines the name wins, and the assembly name passed
            // in is ignored; null is returned if no assembly has the type.
            foreach (var assembly in assemblies)
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    Debug.Log(string.Format("TypeNameHandler.BindToType(assemblyName{0}, typeName: {1}) found type {2}", assemblyName, typeName, type));
                    return type;
                }
            }

            return null;

        }
    }
}
