namespace SimpleJSON {
	/// <summary>
	/// Ordered list of child nodes.
	/// </summary>
	public class JSONArray : JSONNode {
		System.Collections.Generic.List<JSONNode> m_List = new System.Collections.Generic.List<JSONNode>();

		public JSONArray() {}

		public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
		public int Count { get { return m_List.Count; } }

		/// <summary>
		/// Child at aIndex, or null when the index is out of range.
		/// </summary>
		public JSONNode this[int aIndex] {
			get { return (aIndex >= 0 && aIndex < m_List.Count) ? m_List[aIndex] : null; }
		}

		internal void Add(JSONNode aItem) {
			m_List.Add(aItem);
		}

		public override void Serialize(System.IO.BinaryWriter aWriter) {
			aWriter.Write((byte)JSONNodeType.Array);
			aWriter.Write(m_List.Count);
			foreach(JSONNode child in m_List)
				child.Serialize(aWriter);
		}

		internal override void WriteToStringBuilder(System.Text.StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode) {
			aSB.Append('[');
			for(int k = 0; k < m_List.Count; k++) {
				if(k > 0)
					aSB.Append(',');
				m_List[k].WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
			}
			aSB.Append(']');
		}
	} // End of JSONArray

	/// <summary>
	/// Key/child pairs kept in insertion order; adding a key again replaces its value in place.
	/// </summary>
	public class JSONObject : JSONNode {
		System.Collections.Generic.List<string> m_Keys = new System.Collections.Generic.List<string>();
		System.Collections.Generic.Dictionary<string, JSONNode> m_Dict = new System.Collections.Generic.Dictionary<string, JSONNode>();

		public JSONObject() {}

		public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
		public int Count { get { return m_Keys.Count; } }

		/// <summary>
		/// Child stored under aKey, or null when the key is missing.
		/// </summary>
		public JSONNode this[string aKey] {
			get {
				JSONNode node;
				if(aKey != null && m_Dict.TryGetValue(aKey, out node))
					return node;
				return null;
			}
		}

		internal void Add(string aKey, JSONNode aItem) {
			if(!m_Dict.ContainsKey(aKey))
				m_Keys.Add(aKey);
			m_Dict[aKey] = aItem;
		}

		public override void Serialize(System.IO.BinaryWriter aWriter) {
			aWriter.Write((byte)JSONNodeType.Object);
			aWriter.Write(m_Keys.Count);
			foreach(string key in m_Keys) {
				aWriter.Write(key);
				m_Dict[key].Serialize(aWriter);
			}
		}

		internal override void WriteToStringBuilder(System.Text.StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode) {
			aSB.Append('{');
			for(int k = 0; k < m_Keys.Count; k++) {
				if(k > 0)
					aSB.Append(',');
				WriteQuoted(aSB, m_Keys[k]);
				aSB.Append(':');
				m_Dict[m_Keys[k]].WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
			}
			aSB.Append('}');
		}
	} // End of JSONObject

	public class JSONString : JSONNode {
		string m_Data;

		public JSONString(string aData) { m_Data = aData ?? ""; }

		public override JSONNodeType Tag { get { return JSONNodeType.String; } }
		public override string Value { get { return m_Data; } set { m_Data = value ?? ""; } }

		public override void Serialize(System.IO.BinaryWriter aWriter) {
			aWriter.Write((byte)JSONNodeType.String);
			aWriter.Write(m_Data);
		}

		internal override void WriteToStringBuilder(System.Text.StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode) {
			WriteQuoted(aSB, m_Data);
		}
	} // End of JSONString

	public class JSONNumber : JSONNode {
		double m_Data;

		public JSONNumber(double aData) { m_Data = aData; }

		public override JSONNodeType Tag { get { return JSONNodeType.Number; } }

		/// <summary>
		/// Invariant "R" text of the number; a write that doesn't parse as a number is ignored.
		/// </summary>
		public override string Value {
			get { return m_Data.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
			set {
				double v;
				if(double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
					m_Data = v;
			}
		}

		public override bool AsBool { get { return m_Data != 0; } set { m_Data = value ? 1 : 0; } }

		public override void Serialize(System.IO.BinaryWriter aWriter) {
			aWriter.Write((byte)JSONNodeType.Number);
			aWriter.Write(m_Data);
		}

		internal override void WriteToStringBuilder(System.Text.StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode) {
			// JSON has no NaN or Infinity (e.g. from "1e999"), so those are written as null to keep the text valid.
			if(double.IsNaN(m_Data) || double.IsInfinity(m_Data))
				aSB.Append("null");
			else
				aSB.Append(Value);
		}
	} // End of JSONNumber

	public class JSONBool : JSONNode {
		bool m_Data;

		public JSONBool(bool aData) { m_Data = aData; }

		public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }

		/// <summary>
		/// "true" or "false"; a write that doesn't parse as a bool is ignored.
		/// </summary>
		public override string Value {
			get { return m_Data ? "true" : "false"; }
			set {
				bool v;
				if(bool.TryParse(value, out v))
					m_Data = v;
			}
		}

		public override bool AsBool { get { return m_Data; } set { m_Data = value; } }

		public override void Serialize(System.IO.BinaryWriter aWriter) {
			aWriter.Write((byte)JSONNodeType.Boolean);
			aWriter.Write(m_Data);
		}

		internal override void WriteToStringBuilder(System.Text.StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode) {
			aSB.Append(Value);
		}
	} // End of JSONBool
} // End of SimpleJSON
