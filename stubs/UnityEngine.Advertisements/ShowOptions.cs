// Stand-in for Unity Ads show options (not here): the result callback.
using System;

namespace UnityEngine.Advertisements {
	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}
}
