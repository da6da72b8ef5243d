// Stand-in for the SimpleJSON parser, written for this project: JSON.Parse hands on to
// System.Text.Json; nodes are read by key or index and convert to string. A missing key or
// index (or text that is not JSON) gives a node whose Value is null instead of throwing.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			try
			{
				using (var doc = JsonDocument.Parse(text ?? string.Empty))
					return new JSONNode(doc.RootElement.Clone());
			}
			catch (JsonException) { return JSONNode.Missing; }
		}
	}

	public class JSONNode
	{
		internal static readonly JSONNode Missing = new JSONNode(null);
		readonly JsonElement? element;

		internal JSONNode(JsonElement? element) { this.element = element; }

		public JSONNode this[string key]
		{
			get
			{
				if (element is JsonElement e && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out var child))
					return new JSONNode(child);
				return Missing;
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				if (element is JsonElement e && e.ValueKind == JsonValueKind.Array && index >= 0 && index < e.GetArrayLength())
					return new JSONNode(e[index]);
				return Missing;
			}
		}

		/// <summary>Strings unquoted, other values as their JSON text; null when missing or JSON null.</summary>
		public string Value
		{
			get
			{
				if (!(element is JsonElement e) || e.ValueKind == JsonValueKind.Null) return null;
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			}
		}

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

		public override string ToString() { return Value; }
	}
}
