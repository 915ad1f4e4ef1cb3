namespace SimpleJSON {
	/// <summary>
	/// Kind of a node. The numbers are the tag bytes of the binary form, so they must not change.
	/// </summary>
	public enum JSONNodeType { Array = 1, Object = 2, String = 3, Number = 4, NullValue = 5, Boolean = 6, None = 7 }

	public enum JSONTextMode { Compact, Indent }

	public abstract class JSONNode {
		public abstract JSONNodeType Tag { get; }
		public virtual bool IsNull { get { return false; } }

		/// <summary>
		/// Text form of a scalar. Containers have no value: reads give "" and writes are ignored.
		/// </summary>
		public virtual string Value { get { return ""; } set {} }

		/// <summary>
		/// Reads Value as "true"/"false"; any other non-empty Value counts as true.
		/// </summary>
		public virtual bool AsBool {
			get {
				bool v;
				if(bool.TryParse(Value, out v))
					return v;
				return !string.IsNullOrEmpty(Value);
			}
			set { Value = value ? "true" : "false"; }
		}

		/// <summary>
		/// Writes the binary form: the tag byte, then the payload of the node kind.
		/// </summary>
		public abstract void Serialize(System.IO.BinaryWriter aWriter);

		internal abstract void WriteToStringBuilder(System.Text.StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode);

		/// <summary>
		/// Gives the node as compact JSON text.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			WriteToStringBuilder(sb, 0, 0, JSONTextMode.Compact);
			return sb.ToString();
		}

		/// <summary>
		/// Appends aText as a quoted JSON string, escaping quote, backslash and control characters.
		/// </summary>
		internal static void WriteQuoted(System.Text.StringBuilder aSB, string aText) {
			aSB.Append('"');
			foreach(char c in aText) {
				switch(c) {
					case '"': aSB.Append("\\\""); break;
					case '\\': aSB.Append("\\\\"); break;
					case '\n': aSB.Append("\\n"); break;
					case '\r': aSB.Append("\\r"); break;
					case '\t': aSB.Append("\\t"); break;
					case '\b': aSB.Append("\\b"); break;
					case '\f': aSB.Append("\\f"); break;
					default:
						if(c < ' ')
							aSB.Append("\\u").Append(((int)c).ToString("x4"));
						else
							aSB.Append(c);
						break;
				}
			}
			aSB.Append('"');
		}

		/// <summary>
		/// Parses one complete JSON text; a scalar at the top level is allowed.
		/// Invalid text throws System.Exception.
		/// </summary>
		public static JSONNode Parse(string aJSON) {
			if(aJSON == null)
				throw new System.Exception("JSON Parse: input is null");

			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			SkipWhitespace(aJSON, ref i);
			if(i < aJSON.Length)
				throw Unexpected(aJSON, i);
			return node;
		}

		static System.Exception Unexpected(string s, int i) {
			if(i >= s.Length)
				return new System.Exception("JSON Parse: unexpected end of text at " + i);
			return new System.Exception("JSON Parse: unexpected character at " + i);
		}

		static void SkipWhitespace(string s, ref int i) {
			while(i < s.Length && (s[i] == ' ' || s[i] == '\t' || s[i] == '\n' || s[i] == '\r'))
				i++;
		}

		static void Expect(string s, ref int i, char c) {
			if(i >= s.Length || s[i] != c)
				throw Unexpected(s, i);
			i++;
		}

		static JSONNode ParseValue(string s, ref int i) {
			SkipWhitespace(s, ref i);
			if(i >= s.Length)
				throw Unexpected(s, i);

			char c = s[i];
			switch(c) {
				case '{': return ParseObject(s, ref i);
				case '[': return ParseArray(s, ref i);
				case '"': return new JSONString(ParseString(s, ref i));
				case 't': ParseWord(s, ref i, "true"); return new JSONBool(true);
				case 'f': ParseWord(s, ref i, "false"); return new JSONBool(false);
				case 'n': ParseWord(s, ref i, "null"); return new JSONNull();
			}
			if(c == '-' || (c >= '0' && c <= '9'))
				return new JSONNumber(ParseNumber(s, ref i));
			throw Unexpected(s, i);
		}

		static void ParseWord(string s, ref int i, string aWord) {
			for(int k = 0; k < aWord.Length; k++)
				Expect(s, ref i, aWord[k]);
		}

		static JSONObject ParseObject(string s, ref int i) {
			JSONObject obj = new JSONObject();
			i++; // '{'
			SkipWhitespace(s, ref i);
			if(i < s.Length && s[i] == '}') { i++; return obj; }
			while(true) {
				SkipWhitespace(s, ref i);
				if(i >= s.Length || s[i] != '"')
					throw Unexpected(s, i);
				string key = ParseString(s, ref i);
				SkipWhitespace(s, ref i);
				Expect(s, ref i, ':');
				obj.Add(key, ParseValue(s, ref i));
				SkipWhitespace(s, ref i);
				if(i < s.Length && s[i] == ',') { i++; continue; }
				Expect(s, ref i, '}');
				return obj;
			}
		}

		static JSONArray ParseArray(string s, ref int i) {
			JSONArray arr = new JSONArray();
			i++; // '['
			SkipWhitespace(s, ref i);
			if(i < s.Length && s[i] == ']') { i++; return arr; }
			while(true) {
				arr.Add(ParseValue(s, ref i));
				SkipWhitespace(s, ref i);
				if(i < s.Length && s[i] == ',') { i++; continue; }
				Expect(s, ref i, ']');
				return arr;
			}
		}

		/// <summary>
		/// Reads a quoted string starting at the opening quote and returns its unescaped text.
		/// </summary>
		static string ParseString(string s, ref int i) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			i++; // opening quote
			while(true) {
				if(i >= s.Length)
					throw Unexpected(s, i);
				char c = s[i++];
				if(c == '"')
					return sb.ToString();
				if(c < ' ')
					throw Unexpected(s, i - 1);
				if(c != '\\') { sb.Append(c); continue; }
				if(i >= s.Length)
					throw Unexpected(s, i);
				char e = s[i++];
				switch(e) {
					case '"': case '\\': case '/': sb.Append(e); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					// Each \uXXXX is one UTF-16 unit, so a surrogate pair given as two escapes joins up by itself.
					case 'u': sb.Append((char)ParseHex4(s, ref i)); break;
					default: throw Unexpected(s, i - 1);
				}
			}
		}

		static int ParseHex4(string s, ref int i) {
			int v = 0;
			for(int k = 0; k < 4; k++, i++) {
				if(i >= s.Length)
					throw Unexpected(s, i);
				char h = s[i];
				int d = (h >= '0' && h <= '9') ? h - '0'
					: (h >= 'a' && h <= 'f') ? h - 'a' + 10
					: (h >= 'A' && h <= 'F') ? h - 'A' + 10 : -1;
				if(d < 0)
					throw Unexpected(s, i);
				v = v * 16 + d;
			}
			return v;
		}

		/// <summary>
		/// Checks the JSON number grammar (no leading zeros, digits after '.' and 'e'), then converts invariantly.
		/// </summary>
		static double ParseNumber(string s, ref int i) {
			int start = i;
			if(s[i] == '-')
				i++;
			if(i < s.Length && s[i] == '0')
				i++;
			else if(!SkipDigits(s, ref i))
				throw Unexpected(s, i);
			if(i < s.Length && s[i] == '.') {
				i++;
				if(!SkipDigits(s, ref i))
					throw Unexpected(s, i);
			}
			if(i < s.Length && (s[i] == 'e' || s[i] == 'E')) {
				i++;
				if(i < s.Length && (s[i] == '+' || s[i] == '-'))
					i++;
				if(!SkipDigits(s, ref i))
					throw Unexpected(s, i);
			}
			return double.Parse(s.Substring(start, i - start), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
		}

		static bool SkipDigits(string s, ref int i) {
			int start = i;
			while(i < s.Length && s[i] >= '0' && s[i] <= '9')
				i++;
			return i > start;
		}
	} // End of JSONNode
} // End of SimpleJSON
