// Stand-in for the rest of SimpleJSON (the game ships JSON.cs and JSONBinaryTag.cs): the JSONNode
// members the game calls, with the parsing handed to System.Text.Json.
using System.Collections;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode : IEnumerable
    {
        private readonly JsonElement element;
        private readonly bool exists;

        private JSONNode(JsonElement element, bool exists)
        {
            this.element = element;
            this.exists = exists;
        }

        private static readonly JSONNode Missing = new JSONNode(default(JsonElement), false);

        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
                return new JSONNode(doc.RootElement.Clone(), true);
        }

        private JsonValueKind Kind => exists ? element.ValueKind : JsonValueKind.Undefined;

        public JSONNode this[string aKey] =>
            Kind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement e) ? new JSONNode(e, true) : Missing;

        public JSONNode this[int aIndex] =>
            Kind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? new JSONNode(element[aIndex], true) : Missing;

        public string Value
        {
            get
            {
                switch (Kind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False: return element.GetRawText();
                    default: return string.Empty;
                }
            }
        }

        public int AsInt
        {
            get
            {
                double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v);
                return (int)v;
            }
        }

        /// <summary>
        /// A node that is not an array gives an empty array here, whereas SimpleJSON's AsArray
        /// gives null.
        /// </summary>
        public JSONNode AsArray => Kind == JsonValueKind.Array ? this : new JSONNode(JsonDocument.Parse("[]").RootElement.Clone(), true);

        public int Count => Kind == JsonValueKind.Array ? element.GetArrayLength() : Kind == JsonValueKind.Object ? CountProperties() : 0;
        private int CountProperties()
        {
            int n = 0;
            foreach (JsonProperty _ in element.EnumerateObject()) n++;
            return n;
        }

        public IEnumerator GetEnumerator()
        {
            if (Kind == JsonValueKind.Array)
                foreach (JsonElement e in element.EnumerateArray()) yield return new JSONNode(e, true);
        }

        public static implicit operator string(JSONNode d) => d?.Value;

        public override string ToString() => exists ? element.GetRawText() : string.Empty;
    }
}
