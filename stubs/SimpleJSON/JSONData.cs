// Stand-in for the SimpleJSON library (not here): a JSON value (string, number or literal), read as text through Value.
using System.Globalization;

namespace SimpleJSON {
	public class JSONData : JSONNode {
		string data;
		readonly bool quoted;

		public JSONData(string aData) {
			data = aData;
			quoted = true;
		}

		public JSONData(float aData) {
			data = aData.ToString(CultureInfo.InvariantCulture);
		}

		internal JSONData(string rawLiteral, bool quoted) {
			data = rawLiteral;
			this.quoted = quoted;
		}

		public override string Value { get { return data; } set { data = value; } }

		public override string ToString() {
			return quoted ? Quote(data) : data;
		}
	}
}
