// Stand-in for the SimpleJSON library (not here): a JSON array.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON {
	public class JSONArray : JSONNode {
		readonly List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int aIndex] {
			// An index out of range gives a new JSONNode not tied to this array; SimpleJSON's lazy
			// creator would append itself when assigned to.
			get { return aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONNode(); }
			set {
				if (aIndex >= 0 && aIndex < list.Count)
					list[aIndex] = value;
				else
					list.Add(value);
			}
		}

		public override int Count { get { return list.Count; } }
		public override JSONArray AsArray { get { return this; } }

		internal void Add(JSONNode item) {
			list.Add(item);
		}

		public override IEnumerator GetEnumerator() {
			foreach (JSONNode n in list)
				yield return n;
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < list.Count; i++) {
				if (i > 0)
					sb.Append(',');
				sb.Append(list[i] == null ? "null" : list[i].ToString());
			}
			return sb.Append(']').ToString();
		}
	}
}
