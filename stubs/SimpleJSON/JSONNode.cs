// Stand-in for the SimpleJSON library (not here): a JSON tree node. The plain node is the empty one a missing key reads as (Value "").
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } set { } }
		public virtual JSONNode this[string aKey] { get { return new JSONNode(); } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<string> Keys { get { yield break; } }

		public virtual int AsInt {
			get {
				int v;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
		}

		public virtual float AsFloat {
			get {
				float v;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		/// <summary>
		/// AsArray and AsObject give a new empty container in this stub, while SimpleJSON gives
		/// null when the node is not of that kind.
		/// </summary>
		public virtual JSONArray AsArray { get { return new JSONArray(); } }
		public virtual JSONClass AsObject { get { return new JSONClass(); } }

		public virtual IEnumerator GetEnumerator() {
			yield break;
		}

		public override string ToString() {
			return "null";
		}

		public static implicit operator string(JSONNode d) {
			return d == null ? null : d.Value;
		}

		internal static string Quote(string s) {
			return "\"" + JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString() + "\"";
		}
	}
}
