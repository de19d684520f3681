// Stand-in for the SimpleJSON parser: JSON.Parse gives a read-only node tree over System.Text.Json.
// A missing key or index gives an empty node: AsInt 0, string value null, Count 0.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Every node holds a Clone of its element, so it stays usable after Parse disposes the
    /// JsonDocument. Each index access builds a new node. Indexing an object by number walks its
    /// properties in order, so this[i] on an object costs time in proportion to i.
    /// </summary>
    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool exists;

        internal JSONNode(JsonElement element) { this.element = element.Clone(); exists = true; }
        JSONNode() { }
        static readonly JSONNode Missing = new JSONNode();

        public JsonValueKind Kind => exists ? element.ValueKind : JsonValueKind.Undefined;

        public JSONNode this[string key] =>
            Kind == JsonValueKind.Object && element.TryGetProperty(key, out var v) ? new JSONNode(v) : Missing;

        public JSONNode this[int index] =>
            Kind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength() ? new JSONNode(element[index])
            : Kind == JsonValueKind.Object ? NthProperty(index) : Missing;

        JSONNode NthProperty(int index)
        {
            int i = 0;
            foreach (var p in element.EnumerateObject()) if (i++ == index) return new JSONNode(p.Value);
            return Missing;
        }

        public int Count => Kind == JsonValueKind.Array ? element.GetArrayLength()
            : Kind == JsonValueKind.Object ? CountProperties() : 0;

        int CountProperties() { int n = 0; foreach (var _ in element.EnumerateObject()) n++; return n; }

        // Text of a value: strings as they are, numbers and booleans as written, null/missing/containers null.
        public string Value
        {
            get
            {
                switch (Kind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number: return element.GetRawText();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return null;
                }
            }
        }

        public int AsInt
        {
            get
            {
                if (Kind == JsonValueKind.Number)
                    return element.TryGetInt32(out int i) ? i : (int)element.GetDouble();
                if (Kind == JsonValueKind.String)
                {
                    if (int.TryParse(element.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) return n;
                    if (double.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return (int)d;
                }
                return 0;
            }
        }

        public static implicit operator string(JSONNode node) => node?.Value;

        public override string ToString() => exists ? element.GetRawText() : "";
    }

    public static class JSON
    {
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static JSONNode Parse(string text)
        {
            using (var doc = JsonDocument.Parse(text.TrimStart('\uFEFF'), Options)) return new JSONNode(doc.RootElement);
        }
    }
}
