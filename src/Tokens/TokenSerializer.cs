using System;
using LitJson;

namespace BRIREVAN.Tokens
{
    /// <summary>
    /// The data of a token without its game object: what shuffle bags deal, level layouts and
    /// saved boards hold, and what move checks compare.
    /// JSON: {"kind":"Card","flavor":"Heart","number":12,"owner":"P1","coordinate":"3:4","count":2};
    /// kind and flavor are enum names (numbers are read too), owner, coordinate and count are
    /// optional, count defaults to 1. Two serializers are equal when kind, flavor, number and owner
    /// match; coordinate and count are not part of the token's identity.
    /// </summary>
    public class TokenSerializer : IEquatable<TokenSerializer>
    {
        public TokenSerializer()
        {
            Count = 1;
        }

        public TokenSerializer(Token token) : this()
        {
            Initialize(token);
        }

        /// <summary>
        /// A separate copy, so changing the copy's owner leaves the source alone.
        /// </summary>
        public TokenSerializer(TokenSerializer source)
        {
            Kind = source.Kind;
            Flavor = source.Flavor;
            Number = source.Number;
            Owner = source.Owner;
            Coordinate = source.Coordinate;
            Count = source.Count;
        }

        public TokenSerializer(string json) : this()
        {
            Deserialize(JsonMapper.ToObject(json));
        }

        public TokenKind Kind { get; set; }

        public TokenFlavor Flavor { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// Id of the player who claimed the token; null or empty when unclaimed.
        /// </summary>
        public string Owner { get; set; }

        /// <summary>
        /// Where the token lies, when known.
        /// </summary>
        public Coordinate Coordinate { get; set; }

        /// <summary>
        /// How many copies a shuffle bag holds of this token.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Takes the token's data, so one serializer can be reused for several tokens.
        /// </summary>
        public void Initialize(Token token)
        {
            Kind = token.Kind;
            Flavor = token.Flavor;
            Number = token.Number;
            Owner = token.Owner;
        }

        /// <summary>
        /// The token as one compact JSON object.
        /// </summary>
        public string Serialize()
        {
            var writer = new JsonWriter();
            writer.WriteObjectStart();
            writer = Writer(writer);
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        /// <summary>
        /// Writes the properties only; the caller opens and closes the object.
        /// </summary>
        public JsonWriter Writer(JsonWriter writer)
        {
            writer.WritePropertyName("kind");
            writer.Write(Kind.ToString());
            writer.WritePropertyName("flavor");
            writer.Write(Flavor.ToString());
            writer.WritePropertyName("number");
            writer.Write(Number);
            if (!string.IsNullOrEmpty(Owner))
            {
                writer.WritePropertyName("owner");
                writer.Write(Owner);
            }
            if (Coordinate != null)
            {
                writer.WritePropertyName("coordinate");
                writer.Write(Coordinate.Key);
            }
            if (Count != 1)
            {
                writer.WritePropertyName("count");
                writer.Write(Count);
            }
            return writer;
        }

        void Deserialize(JsonData data)
        {
            if (data.Keys.Contains("kind")) Kind = ReadEnum<TokenKind>(data["kind"]);
            if (data.Keys.Contains("flavor")) Flavor = ReadEnum<TokenFlavor>(data["flavor"]);
            if (data.Keys.Contains("number")) Number = (int)data["number"];
            if (data.Keys.Contains("owner") && data["owner"] != null) Owner = (string)data["owner"];
            if (data.Keys.Contains("coordinate") && data["coordinate"] != null) Coordinate = new Coordinate((string)data["coordinate"]);
            if (data.Keys.Contains("count")) Count = (int)data["count"];
        }

        static T ReadEnum<T>(JsonData value)
        {
            if (value.IsInt)
            {
                return (T)Enum.ToObject(typeof(T), (int)value);
            }
            return (T)Enum.Parse(typeof(T), (string)value, true);
        }

        public bool Equals(TokenSerializer other)
        {
            return other != null && Kind == other.Kind && Flavor == other.Flavor && Number == other.Number
                && (Owner ?? string.Empty) == (other.Owner ?? string.Empty);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TokenSerializer);
        }

        public override int GetHashCode()
        {
            return ((int)Kind * 31 + (int)Flavor) * 31 + Number;
        }

        public override string ToString()
        {
            return Serialize();
        }
    }
}
