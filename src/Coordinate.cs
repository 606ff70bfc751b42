using System;
using Newtonsoft.Json;
using UnityEngine;

namespace BRIREVAN
{
    /// <summary>
    /// Address of a board tile: column X and row Y, written "x:y" (for example "3:0" is column
    /// 3 of the bottom row). Two coordinates are equal when they name the same tile, and JSON
    /// holds a coordinate as its "x:y" text.
    /// </summary>
    [JsonConverter(typeof(Coordinate.KeyConverter))]
    public class Coordinate : IEquatable<Coordinate>
    {
        /// <summary>
        /// LitJson writes and reads a coordinate as its key too.
        /// </summary>
        static Coordinate()
        {
            LitJson.JsonMapper.RegisterExporter<Coordinate>((coordinate, writer) => writer.Write(coordinate.Key));
            LitJson.JsonMapper.RegisterImporter<string, Coordinate>(key => new Coordinate(key));
        }

        /// <summary>
        /// The tile "0:0".
        /// </summary>
        public Coordinate()
        {
        }

        public Coordinate(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Reads a key "x:y" (column:row); text in another form throws.
        /// </summary>
        public Coordinate(string key)
        {
            string[] parts = key.Split(':');
            if (parts.Length != 2)
            {
                throw new FormatException(string.Format("Coordinate(\"{0}\") expects column:row", key));
            }
            X = int.Parse(parts[0].Trim());
            Y = int.Parse(parts[1].Trim());
        }

        /// <summary>
        /// Column, counted from the west edge.
        /// </summary>
        public int X { get; private set; }

        /// <summary>
        /// Row, counted from the south edge.
        /// </summary>
        public int Y { get; private set; }

        /// <summary>
        /// The "x:y" text that keys the board's token dictionaries.
        /// </summary>
        public string Key
        {
            get { return string.Format("{0}:{1}", X, Y); }
        }

        /// <summary>
        /// The tile as a point (column, row), so neighbours are at distance 1.
        /// </summary>
        public Vector2 Position
        {
            get { return new Vector2(X, Y); }
        }

        public override string ToString()
        {
            return Key;
        }

        public bool Equals(Coordinate other)
        {
            return !ReferenceEquals(other, null) && X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Coordinate);
        }

        public override int GetHashCode()
        {
            return (X * 397) ^ Y;
        }

        public static bool operator ==(Coordinate a, Coordinate b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(Coordinate a, Coordinate b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Writes a coordinate as its key and reads it back from one.
        /// </summary>
        class KeyConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Coordinate);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.Null ? null : new Coordinate(reader.Value.ToString());
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Coordinate)value).Key);
            }
        }
    }
}
