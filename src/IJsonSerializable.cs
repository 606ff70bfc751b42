using LitJson;

namespace BRIREVAN
{
    /// <summary>
    /// Something saved as JSON with LitJson.
    /// </summary>
    public interface IJsonSerializable
    {
        /// <summary>
        /// Writes the members inside an object the caller has started, and returns the writer.
        /// </summary>
        JsonWriter Writer(JsonWriter writer);

        string Serialize(bool prettyPrint = true);

        /// <summary>
        /// Returns false when the JSON could not be read.
        /// </summary>
        bool Deserialize(string json);
    }
}
