// Stand-in for the MAT (Mobile App Tracking) SDK event item (not here).
namespace MATSDK {
	public class MATItem {
		public string name;
		public double? unitPrice;
		public int? quantity;
		public double? revenue;
		public string attribute1;

		public MATItem(string name) {
			this.name = name;
		}
	}
}
