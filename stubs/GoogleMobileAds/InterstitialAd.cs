// Stand-in for the Google Mobile Ads interstitial (not here): loads on a later frame, a shown ad closes on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class InterstitialAd {
		bool loaded;
		bool destroyed;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId) {
		}

		public void LoadAd(AdRequest request) {
			Engine.Later(() => {
				if (destroyed)
					return;
				loaded = true;
				AdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void Show() {
			if (!loaded)
				return;
			loaded = false;
			AdOpened?.Invoke(this, EventArgs.Empty);
			Engine.Later(() => {
				AdClosing?.Invoke(this, EventArgs.Empty);
				AdClosed?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Destroy() {
			destroyed = true;
			loaded = false;
		}
	}
}
