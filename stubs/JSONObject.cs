// Stand-in for the JSONObject library: the calls the game makes, over System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement element;

    public JSONObject(string text) { element = JsonDocument.Parse(text).RootElement.Clone(); }
    JSONObject(JsonElement element) { this.element = element; }

    /// <summary>The children of an object or an array, in order.</summary>
    public List<JSONObject> list
    {
        get
        {
            if (element.ValueKind == JsonValueKind.Object) return element.EnumerateObject().Select(p => new JSONObject(p.Value)).ToList();
            if (element.ValueKind == JsonValueKind.Array) return element.EnumerateArray().Select(e => new JSONObject(e)).ToList();
            return new List<JSONObject>();
        }
    }

    public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; } }

    public JSONObject GetField(string name)
    {
        return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out var value) ? new JSONObject(value) : null;
    }

    /// <summary>An object's string, number and bool fields as strings; other fields are left out.</summary>
    public Dictionary<string, string> ToDictionary()
    {
        var result = new Dictionary<string, string>();
        foreach (var field in element.EnumerateObject())
        {
            var kind = field.Value.ValueKind;
            if (kind == JsonValueKind.String) result[field.Name] = field.Value.GetString();
            else if (kind == JsonValueKind.Number) result[field.Name] = field.Value.GetRawText();
            else if (kind == JsonValueKind.True || kind == JsonValueKind.False) result[field.Name] = kind == JsonValueKind.True ? "true" : "false";
        }
        return result;
    }

    public override string ToString() { return element.GetRawText(); }
}
