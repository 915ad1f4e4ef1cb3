/*
 * Represents a JSON null. It reports the NullValue tag and reads as "null" and false, ignoring
 * assignments. It writes a single tag byte in binary form, or the literal null as text.
 */
namespace SimpleJSON {
	public class JSONNull : JSONNode {
		public JSONNull() {}

		public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
		public override bool IsNull { get { return true; } }

		public override string Value { get { return "null"; } set {} }

		public override bool AsBool { get { return false; } set {} }

		public override bool Equals(object obj) {
			if(object.ReferenceEquals(this, obj))
				return true;

			return (obj is JSONNull);
		}
		/// <summary>
		/// The constant hash agrees with Equals, which treats every JSONNull as equal.
		/// </summary>
		public override int GetHashCode() {
			return 0;
		}

		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONNodeType.NullValue);
		}

		internal override void WriteToStringBuilder(System.Text.StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append("null");
		}
	} // End of JSONNull
} // End of SimpleJSON
