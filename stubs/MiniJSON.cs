// Stand-in for the Facebook SDK's MiniJSON, on System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// A null string throws here, while MiniJSON returns null for it.
        /// </summary>
        public static object Deserialize(string json) => ToObject(JsonDocument.Parse(json).RootElement);

        public static string Serialize(object obj) => JsonSerializer.Serialize(obj);

        static object ToObject(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(ToObject).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out var l) ? l : (object)e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
