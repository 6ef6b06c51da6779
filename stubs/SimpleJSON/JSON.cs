// Stand-in for the SimpleJSON library (not here): JSON.Parse builds the node tree (System.Text.Json reads the text).
using System.Text.Json;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse(string aJSON) {
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			// Malformed text throws System.Text.Json's JsonException here, not the plain Exception
			// SimpleJSON's own parser throws.
			using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
				return Build(doc.RootElement);
		}

		static JSONNode Build(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
						obj[p.Name] = Build(p.Value);
					return obj;
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
						arr.Add(Build(item));
					return arr;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				default:
					return new JSONData(e.GetRawText(), false);
			}
		}
	}
}
