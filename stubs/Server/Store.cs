// Replaces the backend's database: loads the JSON data set and keeps what the app writes (sessions, favourites,
// schemes, panoramas, uploads, use counts) in memory.
using System.Text.Json;
using System.Text.Json.Nodes;

class Store
{
	readonly Dictionary<string, JsonArray> _tables = new();
	public readonly Dictionary<string, JsonObject> Sessions = new();
	public readonly Dictionary<string, byte[]> Uploads = new();
	public readonly Dictionary<string, int> Uses = new();
	public readonly string Dir;

	public Store(string dir)
	{
		Dir = dir;
		var opt = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		foreach (var f in Directory.GetFiles(dir, "*.json"))
			_tables[Path.GetFileNameWithoutExtension(f)] = JsonNode.Parse(File.ReadAllText(f), null, opt).AsArray();
	}

	public JsonArray Table(string name) => _tables[name];
	public IEnumerable<JsonObject> this[string name] => _tables[name].Select(n => n.AsObject());
	public JsonObject Find(string table, string id) => this[table].FirstOrDefault(o => S(o, "id") == id);

	public string NextId(string table) => (this[table].Select(o => int.TryParse(S(o, "id"), out var i) ? i : 0).DefaultIfEmpty(0).Max() + 1).ToString();

	public static string S(JsonObject o, string key) => o?[key]?.GetValue<string>() ?? "";
	public static double N(JsonObject o, string key) => double.TryParse(S(o, key), out var d) ? d : 0;
	public static string[] Ids(string csv) => csv.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
}
