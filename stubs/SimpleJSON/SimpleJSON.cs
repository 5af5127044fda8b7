// Replacement for the SimpleJSON library: a small real JSON parser and writer with the members that src/ calls. Written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// Base of every JSON value. Reading a missing key or index gives a placeholder node that
	/// compares equal to null and attaches itself to its parent when something is written into it.
	/// </summary>
	public abstract class JSONNode
	{
		public virtual JSONNode this[string key]
		{
			get { return new JSONLazy(this, key, -1); }
			set { }
		}

		public virtual JSONNode this[int index]
		{
			get { return new JSONLazy(this, null, index); }
			set { }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count => 0;

		public virtual void Add(string key, JSONNode item) { }

		public void Add(JSONNode item) => Add(null, item);

		// True for the missing-key placeholder only: as in SimpleJSON, a key written with JSON null is there.
		internal virtual bool IsNull => false;

		internal abstract void Write(StringBuilder sb);

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		public static implicit operator JSONNode(string s) => new JSONData(s);

		public static implicit operator string(JSONNode n) => n == null ? null : n.Value;

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			return IsNullish(a) && IsNullish(b);
		}

		public static bool operator !=(JSONNode a, object b) => !(a == b);

		public override bool Equals(object obj) => ReferenceEquals(this, obj);

		public override int GetHashCode() => base.GetHashCode();

		static bool IsNullish(object o)
		{
			JSONNode n = o as JSONNode;
			return o == null || (n is not null && n.IsNull);
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	/// <summary>A JSON object; keys keep the order they were added in.</summary>
	public class JSONClass : JSONNode
	{
		readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode n;
				if (key != null && items.TryGetValue(key, out n))
					return n;
				return new JSONLazy(this, key, -1);
			}
			set { Add(key, value); }
		}

		// By position in key order; src reads objects such as "dictNodes" this way.
		public override JSONNode this[int index]
		{
			get
			{
				if (index >= 0 && index < items.Count)
					return items.GetAt(index).Value;
				return new JSONLazy(this, null, index);
			}
			set
			{
				if (index >= 0 && index < items.Count)
					items.SetAt(index, value ?? new JSONData(null));
				else
					Add(null, value);
			}
		}

		public override int Count => items.Count;

		// Adding an existing key replaces its value in place.
		public override void Add(string key, JSONNode item)
		{
			items[key ?? items.Count.ToString(CultureInfo.InvariantCulture)] = item ?? new JSONData(null);
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> kv in items)
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteString(sb, kv.Key);
				sb.Append(':');
				kv.Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	/// <summary>A JSON array. Writing past the end appends.</summary>
	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();

		// A key written into an array is ignored and the value appended.
		public override JSONNode this[string key]
		{
			set { Add(null, value); }
		}

		public override JSONNode this[int index]
		{
			get
			{
				if (index >= 0 && index < items.Count)
					return items[index];
				return new JSONLazy(this, null, index);
			}
			set
			{
				if (index >= 0 && index < items.Count)
					items[index] = value ?? new JSONData(null);
				else
					Add(null, value);
			}
		}

		public override int Count => items.Count;

		public override void Add(string key, JSONNode item)
		{
			items.Add(item ?? new JSONData(null));
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	/// <summary>
	/// A string, number, boolean or null. Numbers and booleans read from unquoted text are written
	/// back unquoted; values set from C# strings are written as JSON strings; a null string is JSON null.
	/// </summary>
	public class JSONData : JSONNode
	{
		string value;
		bool quoted;

		public JSONData(string value) : this(value, true) { }

		internal JSONData(string value, bool quoted)
		{
			this.value = value;
			this.quoted = quoted;
		}

		public override string Value
		{
			get { return value ?? ""; }
			set
			{
				this.value = value;
				quoted = true;
			}
		}

		internal override void Write(StringBuilder sb)
		{
			if (value == null)
				sb.Append("null");
			else if (quoted)
				WriteString(sb, value);
			else
				sb.Append(value);
		}
	}

	// Stands in for a missing key or index. Equal to null until written into; the first write
	// creates the right kind of node, attaches it to the parent and is then used for later calls.
	sealed class JSONLazy : JSONNode
	{
		readonly JSONNode parent;
		readonly string key;
		readonly int index;
		JSONNode target;

		internal JSONLazy(JSONNode parent, string key, int index)
		{
			this.parent = parent;
			this.key = key;
			this.index = index;
		}

		JSONNode Realize(JSONNode node)
		{
			if (target is null)
			{
				target = node;
				if (key != null)
					parent[key] = node;
				else
					parent[index] = node;
			}
			return target;
		}

		public override JSONNode this[string key]
		{
			get { return target is null ? base[key] : target[key]; }
			set { Realize(new JSONClass())[key] = value; }
		}

		public override JSONNode this[int index]
		{
			get { return target is null ? base[index] : target[index]; }
			set { Realize(new JSONArray())[index] = value; }
		}

		public override string Value
		{
			get { return target is null ? "" : target.Value; }
			set
			{
				if (target is null)
					Realize(new JSONData(value));
				else
					target.Value = value;
			}
		}

		public override int Count => target is null ? 0 : target.Count;

		public override void Add(string key, JSONNode item)
		{
			Realize(key == null ? (JSONNode)new JSONArray() : new JSONClass()).Add(key, item);
		}

		internal override bool IsNull => target is null;

		internal override void Write(StringBuilder sb)
		{
			if (target is null)
				sb.Append("null");
			else
				target.Write(sb);
		}
	}

	public static class JSON
	{
		/// <summary>
		/// Parses JSON text. Returns null for null, empty or whitespace-only text; throws
		/// FormatException on malformed text.
		/// </summary>
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return null;
			int pos = 0;
			SkipSpace(text, ref pos);
			if (pos >= text.Length)
				return null;
			JSONNode result = ParseValue(text, ref pos);
			SkipSpace(text, ref pos);
			if (pos < text.Length)
				throw Error(text, pos, "unexpected text after the value");
			return result;
		}

		static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && (char.IsWhiteSpace(s[pos]) || s[pos] == '\uFEFF'))
				pos++;
		}

		static FormatException Error(string s, int pos, string what)
		{
			return new FormatException("JSON parse error at " + pos + ": " + what);
		}

		static JSONNode ParseValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length)
				throw Error(s, pos, "unexpected end of text");
			char c = s[pos];
			if (c == '{' || c == '[')
				return ParseContainer(s, ref pos);
			if (c == '"')
				return new JSONData(ParseString(s, ref pos));
			int start = pos;
			while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '-' || s[pos] == '+' || s[pos] == '.'))
				pos++;
			string token = s.Substring(start, pos - start);
			if (token == "null")
				return new JSONData(null, false);
			double d;
			if (token == "true" || token == "false"
				|| (token.Length > 0 && (token[0] == '-' || char.IsDigit(token[0]))
					&& double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d)))
				return new JSONData(token, false);
			throw Error(s, start, token.Length == 0 ? "unexpected character '" + c + "'" : "bad literal '" + token + "'");
		}

		// An object or an array: pos is on its opening bracket; its members, separated by commas, up to the closing one.
		static JSONNode ParseContainer(string s, ref int pos)
		{
			bool isObject = s[pos] == '{';
			char close = isObject ? '}' : ']';
			JSONNode node = isObject ? (JSONNode)new JSONClass() : new JSONArray();
			pos++;
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == close)
			{
				pos++;
				return node;
			}
			while (true)
			{
				string key = null;
				if (isObject)
				{
					SkipSpace(s, ref pos);
					if (pos >= s.Length || s[pos] != '"')
						throw Error(s, pos, "expected a quoted key");
					key = ParseString(s, ref pos);
					SkipSpace(s, ref pos);
					if (pos >= s.Length || s[pos] != ':')
						throw Error(s, pos, "expected ':'");
					pos++;
				}
				node.Add(key, ParseValue(s, ref pos));
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == ',')
				{
					pos++;
					continue;
				}
				if (pos < s.Length && s[pos] == close)
				{
					pos++;
					return node;
				}
				throw Error(s, pos, "expected ',' or '" + close + "'");
			}
		}

		// pos is on the opening quote; leaves pos after the closing quote.
		static string ParseString(string s, ref int pos)
		{
			StringBuilder sb = new StringBuilder();
			pos++;
			while (pos < s.Length)
			{
				char c = s[pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (pos >= s.Length)
					break;
				char e = s[pos++];
				switch (e)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > s.Length || !int.TryParse(s.AsSpan(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
							throw Error(s, pos, "bad \\u escape");
						sb.Append((char)code);
						pos += 4;
						break;
					default:
						throw Error(s, pos - 1, "bad escape '\\" + e + "'");
				}
			}
			throw Error(s, pos, "unterminated string");
		}
	}
}
