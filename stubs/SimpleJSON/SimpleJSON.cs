// Stand-in for the SimpleJSON plug-in (own code, not the original): parses JSON objects, strings, numbers
// and bare words such as value, indexes and converts nodes, and writes them back as JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		string value = "";
		bool bare;
		List<KeyValuePair<string, JSONNode>> fields;

		public JSONNode this[string key]
		{
			get { return fields == null ? new JSONNode() : fields.FirstOrDefault(f => f.Key == key).Value ?? new JSONNode(); }
			set
			{
				if (fields == null) fields = new List<KeyValuePair<string, JSONNode>>();
				int i = fields.FindIndex(f => f.Key == key);
				KeyValuePair<string, JSONNode> field = new KeyValuePair<string, JSONNode>(key, value ?? new JSONNode());
				if (i < 0) fields.Add(field); else fields[i] = field;
			}
		}

		public float AsFloat
		{
			get { float f; return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0; }
			set { this.value = value.ToString("R", CultureInfo.InvariantCulture); bare = true; }
		}

		public int AsInt
		{
			get { return (int)AsFloat; }
			set { this.value = value.ToString(CultureInfo.InvariantCulture); bare = true; }
		}

		public static implicit operator JSONNode(string s) { return new JSONNode { value = s ?? "" }; }
		public static implicit operator string(JSONNode node) { return node == null ? null : node.value; }

		public override string ToString()
		{
			if (fields != null) return "{" + string.Join(",", fields.Select(f => Quote(f.Key) + ":" + f.Value.ToString())) + "}";
			return bare ? value : Quote(value);
		}

		static string Quote(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

		internal static JSONNode Read(string text, ref int i)
		{
			Skip(text, ref i);
			JSONNode node = new JSONNode();
			// Only objects, strings and bare words are read here, so a '[' falls to the bare-word
			// branch, unlike SimpleJSON, which builds an array from it.
			if (text[i] == '{')
			{
				node.fields = new List<KeyValuePair<string, JSONNode>>();
				i++;
				Skip(text, ref i);
				while (text[i] != '}')
				{
					string key = Read(text, ref i).value;
					Skip(text, ref i);
					i++; // ':'
					node[key] = Read(text, ref i);
					Skip(text, ref i);
					if (text[i] == ',') { i++; Skip(text, ref i); }
				}
				i++;
			}
			else if (text[i] == '"')
			{
				StringBuilder sb = new StringBuilder();
				for (i++; text[i] != '"'; i++)
				{
					if (text[i] == '\\') i++;
					sb.Append(text[i]);
				}
				i++;
				node.value = sb.ToString();
			}
			else
			{
				int start = i;
				while (i < text.Length && ",}] \t\r\n".IndexOf(text[i]) < 0) i++;
				node.value = text.Substring(start, i - start);
				node.bare = true;
			}
			return node;
		}

		static void Skip(string text, ref int i) { while (i < text.Length && char.IsWhiteSpace(text[i])) i++; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) return null;
			int i = 0;
			return JSONNode.Read(text, ref i);
		}
	}
}
