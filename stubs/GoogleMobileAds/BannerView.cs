// Stand-in for the Google Mobile Ads banner (not here): only named by a field, never shown.
namespace GoogleMobileAds.Api {
	public class BannerView {
	}
}
