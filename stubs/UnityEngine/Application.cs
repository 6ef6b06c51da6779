// Stand-in for the Unity engine (not rebuilt): Application (level loading through Engine.RegisterLevel, settings), SystemLanguage, NetworkReachability.
using System.IO;
using System;

namespace UnityEngine {
	public static class Application {
		static string dataPath;

		// A folder (Engine.Reset sets it; by default PersistentData beside the program).
		public static string persistentDataPath { get { if (dataPath == null) dataPath = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName; return dataPath; } }
		/// <summary>
		/// The language and reachability are settable values here (English and local network by
		/// default), while in Unity they are read-only and come from the device.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int levelCount => Engine.LevelCount;

		internal static void Reset(string path) {
			Directory.CreateDirectory(path);
			dataPath = path;
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevel = -1;
			loadedLevelName = "";
		}

		/// <summary>
		/// This stub only writes the address to the log, while Unity opens it on the device.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

		// Done at the end of the current frame (at once between frames).
		public static void LoadLevel(int index) => Load(index, index.ToString());
		static void Load(int index, string what) {
			if (!Engine.HasLevel(index, what)) return;
			if (Engine.inStep) Engine.pendingLoad = () => Engine.LoadNow(index, false);
			else Engine.LoadNow(index, false);
		}

		public static AsyncOperation LoadLevelAsync(int index) => Async(index, index.ToString(), false);
		public static AsyncOperation LoadLevelAsync(string name) => Async(Engine.LevelIndex(name), name, false);
		public static AsyncOperation LoadLevelAdditiveAsync(int index) => Async(index, index.ToString(), true);
		static AsyncOperation Async(int index, string what, bool additive) {
			if (!Engine.HasLevel(index, what)) return null;
			var op = new AsyncOperation { frame = Engine.FrameCount, activate = () => Engine.LoadNow(index, additive) };
			Engine.ops.Add(op);
			return op;
		}
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
