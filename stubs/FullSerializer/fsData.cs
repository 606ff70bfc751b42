// Stand-in for FullSerializer's fsData, fsResult, fsJsonParser and fsJsonPrinter (JSON held as a Newtonsoft JToken).
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>A parsed JSON value.</summary>
    public sealed class fsData
    {
        internal readonly JToken Token;

        internal fsData(JToken token)
        {
            Token = token ?? JValue.CreateNull();
        }

        public override string ToString()
        {
            return Token.ToString(Formatting.None);
        }
    }

    /// <summary>The outcome of a parse or (de)serialization: success, or a failure with its message.</summary>
    public struct fsResult
    {
        private readonly string failure;

        private fsResult(string failure)
        {
            this.failure = failure;
        }

        public static readonly fsResult Success = new fsResult(null);

        public static fsResult Fail(string message)
        {
            return new fsResult(message ?? "failure");
        }

        public bool Failed { get { return failure != null; } }

        public bool Succeeded { get { return failure == null; } }

        /// <summary>The failure as an exception to throw (only meaningful when Failed).</summary>
        public Exception AsException
        {
            // A result that did not fail still gives an Exception here, with a fixed message,
            // whereas FullSerializer's fsResult throws when a result that did not fail is
            // converted to an exception.
            get { return new Exception(failure ?? "fsResult succeeded, no exception"); }
        }

        public override string ToString()
        {
            return failure ?? "Success";
        }
    }

    /// <summary>Parses JSON text into fsData.</summary>
    public static class fsJsonParser
    {
        public static fsResult Parse(string input, out fsData data)
        {
            data = null;
            if (string.IsNullOrEmpty(input))
            {
                return fsResult.Fail("No input");
            }
            try
            {
                using (var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None })
                {
                    JToken token = JToken.ReadFrom(reader);
                    while (reader.Read())
                    {
                        if (reader.TokenType != JsonToken.Comment)
                        {
                            return fsResult.Fail("Unexpected content after the JSON value at " + reader.Path);
                        }
                    }
                    data = new fsData(token);
                    return fsResult.Success;
                }
            }
            catch (JsonException e)
            {
                return fsResult.Fail(e.Message);
            }
        }
    }

    /// <summary>Prints fsData as JSON text.</summary>
    public static class fsJsonPrinter
    {
        public static string PrettyJson(fsData data)
        {
            return data.Token.ToString(Formatting.Indented);
        }

        public static string CompressedJson(fsData data)
        {
            return data.Token.ToString(Formatting.None);
        }
    }
}
