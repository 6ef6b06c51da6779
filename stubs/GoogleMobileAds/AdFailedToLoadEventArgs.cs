// Stand-in for the Google Mobile Ads load-failure event arguments (not here).
using System;

namespace GoogleMobileAds.Api {
	public class AdFailedToLoadEventArgs : EventArgs {
	}
}
