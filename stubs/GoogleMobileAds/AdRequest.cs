// Stand-in for the Google Mobile Ads request and its builder (not here).
namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}
}
