// Stand-in for the Unity engine (not rebuilt): Screen, SleepTimeout (a portrait 1080x1920 screen).
namespace UnityEngine {
	public static class Screen {
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; } = -2; // the system's setting
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}
}
