// Stand-in for the Facebook SDK for Unity's Facebook.MiniJSON: Deserialize, handed on to Newtonsoft.Json.
// Returns Dictionary<string, object>, List<object>, long, double, bool, string or null;
// null also for null, empty or malformed text.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON {

    public static class Json {
        public static object Deserialize(string json) {
            if (string.IsNullOrEmpty(json)) {
                return null;
            }
            try {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }) {
                    var token = JToken.ReadFrom(reader);
                    // Text after the first value makes this stub return null; MiniJSON parses the
                    // first value and ignores the rest.
                    return reader.Read() ? null : Convert(token);
                }
            } catch (JsonException) {
                return null;
            }
        }

        private static object Convert(JToken token) {
            switch (token.Type) {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JTokenType.Array:
                    return token.Select(Convert).ToList();
                case JTokenType.Integer:
                    object value = ((JValue)token).Value;
                    // An integer too large for long becomes a double in this stub; MiniJSON
                    // returns 0 for it.
                    return value is long ? value : (object)token.ToObject<double>();
                case JTokenType.Float:
                    return token.ToObject<double>();
                case JTokenType.Boolean:
                    return token.ToObject<bool>();
                case JTokenType.String:
                    return token.ToObject<string>();
                default:
                    return null;
            }
        }
    }
}
