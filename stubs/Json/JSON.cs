// Stand-in for the JSON helper the game used (JSON.JsonDecode): hands on to System.Text.Json and
// gives objects as Hashtable, arrays as ArrayList, numbers as double, as its callers cast them.
using System.Collections;
using System.Text.Json;

public static class JSON
{
	/// <summary>The decoded value, or null when the text is not JSON.</summary>
	public static object JsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		}
		catch (JsonException) { return null; }
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
