namespace SimpleJSON {
	public static class JSON {
		/// <summary>
		/// Forwards to JSONNode.Parse for a shorter call site.
		/// </summary>
		public static JSONNode Parse(string aJSON){
			return JSONNode.Parse(aJSON);
		}
	} // End of JSON
} // End of SimpleJSON
