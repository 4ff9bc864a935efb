// Stand-in for System.Json's JsonValue (the System.Json package is served by no registry).
// It holds parsed JSON and hands the parsing and the text back to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Json
{
    public class JsonValue
    {
        private readonly JToken token;

        private JsonValue(JToken token)
        {
            this.token = token;
        }

        public static JsonValue Parse(string jsonString)
        {
            return new JsonValue(JToken.Parse(jsonString));
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }

        public static implicit operator string(JsonValue value)
        {
            return value?.ToString();
        }
    }
}
