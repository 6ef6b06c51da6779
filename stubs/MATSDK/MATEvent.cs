// Stand-in for the MAT (Mobile App Tracking) SDK event record (not here).
namespace MATSDK {
	public class MATEvent {
		public string name;
		public double? revenue;
		public string currencyCode;
		public string contentId;
		public string advertiserRefId;
		public MATItem[] eventItems;

		public MATEvent(string name) {
			this.name = name;
		}
	}
}
