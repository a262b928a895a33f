// Stand-in for the JSONObject class: parses with System.Text.Json and gives fields and strings.
using System.Text.Json;

public class JSONObject
{
    private readonly JsonElement element;

    public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement.Clone())
    {
    }

    private JSONObject(JsonElement element)
    {
        this.element = element;
    }

    /// <summary>
    /// The string value, or null when this is not a string.
    /// </summary>
    public string str
    {
        get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; }
    }

    /// <summary>
    /// The named field of an object, or null when there is none.
    /// </summary>
    public JSONObject GetField(string name)
    {
        JsonElement field;
        return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out field) ? new JSONObject(field) : null;
    }
}
