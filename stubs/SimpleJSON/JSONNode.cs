// Stand-in for the SimpleJSON library's node classes (JSONNode, JSONClass, JSONArray, JSONData), read-only over System.Text.Json. A plain stand-in.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	/// A value, object or array; a missing member reads as a node that equals null (and gives "" / 0 / false).
	public class JSONNode
	{
		internal readonly JsonNode n;
		internal JSONNode(JsonNode n) { this.n = n; }

		internal static JSONNode Wrap(JsonNode n)
		{
			if (n is JsonObject) return new JSONClass(n);
			if (n is JsonArray) return new JSONArray(n);
			return n == null ? new JSONNode(null) : new JSONData(n);
		}

		/// Throws System.Text.Json.JsonException on bad text.
		public static JSONNode Parse(string aJSON) { return Wrap(JsonNode.Parse(aJSON)); }

		bool Missing { get { return n == null; } }

		/// <summary>
		/// This indexer only reads. SimpleJSON's indexers can also be set, and assigning through a
		/// missing member creates it. Nodes here cannot be changed.
		/// </summary>
		public JSONNode this[string aKey]
		{
			get { var o = n as JsonObject; JsonNode v = null; return Wrap(o != null && o.TryGetPropertyValue(aKey, out v) ? v : null); }
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				var kids = Children.ToList();
				return aIndex >= 0 && aIndex < kids.Count ? kids[aIndex] : new JSONNode(null);
			}
		}

		public string Value
		{
			get
			{
				var v = n as JsonValue;
				if (v == null) return "";
				string s;
				return v.TryGetValue(out s) ? s : v.ToJsonString();
			}
		}

		public int Count { get { return n is JsonArray a ? a.Count : n is JsonObject o ? o.Count : 0; } }

		public IEnumerable<JSONNode> Children
		{
			get
			{
				if (n is JsonArray a) return a.Select(Wrap);
				if (n is JsonObject o) return o.Select(kv => Wrap(kv.Value));
				return Enumerable.Empty<JSONNode>();
			}
		}


		public override string ToString() { return Missing ? "" : n.ToJsonString(); }


		/// <summary>
		/// SimpleJSON compares nodes by reference and treats only a missing member as equal to
		/// null. This stub compares a string with the node's Value, so for {"a":"x"} the test
		/// node["a"] == "x" is true here. It compares another node by deep JSON equality.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			bool an = ReferenceEquals(a, null) || a.Missing;
			if (b == null) return an;
			if (b is string s) return !an && a.Value == s;
			var bn = b as JSONNode;
			if (bn != null && bn.Missing) return an;
			return ReferenceEquals(a, b) || (!an && bn != null && JsonNode.DeepEquals(a.n, bn.n));
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return Missing ? 0 : n.ToJsonString().GetHashCode(); }
	}

	public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		internal JSONClass(JsonNode n) : base(n) { }
		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			foreach (var kv in (JsonObject)n) yield return new KeyValuePair<string, JSONNode>(kv.Key, Wrap(kv.Value));
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		internal JSONArray(JsonNode n) : base(n) { }
		public IEnumerator<JSONNode> GetEnumerator() { return Children.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONData : JSONNode
	{
		internal JSONData(JsonNode n) : base(n) { }
	}
}
