// Stand-in for the SimpleJSON library (not here): a JSON object, keys kept in their order.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON {
	public class JSONClass : JSONNode {
		readonly OrderedDictionary<string, JSONNode> dict = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string aKey] {
			get {
				JSONNode n;
				// A missing key gives a new JSONNode not tied to this object, so assigning through
				// it adds nothing, unlike SimpleJSON's lazy creator, which adds the key.
				return dict.TryGetValue(aKey, out n) ? n : new JSONNode();
			}
			set { dict[aKey] = value; }
		}

		public override JSONNode this[int aIndex] {
			get { return aIndex >= 0 && aIndex < dict.Count ? dict.GetAt(aIndex).Value : new JSONNode(); }
		}

		public override int Count { get { return dict.Count; } }
		public override IEnumerable<string> Keys { get { return dict.Keys; } }
		public override JSONClass AsObject { get { return this; } }

		public override IEnumerator GetEnumerator() {
			foreach (KeyValuePair<string, JSONNode> pair in dict)
				yield return pair;
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder("{");
			foreach (KeyValuePair<string, JSONNode> pair in dict) {
				if (sb.Length > 1)
					sb.Append(',');
				sb.Append(Quote(pair.Key)).Append(':').Append(pair.Value == null ? "null" : pair.Value.ToString());
			}
			return sb.Append('}').ToString();
		}
	}
}
