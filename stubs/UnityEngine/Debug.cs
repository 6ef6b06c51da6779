// Stand-in for the Unity engine (not rebuilt): Debug (log text goes to Engine.LogSink).

namespace UnityEngine {
	public static class Debug {
		static void Write(string s) => Engine.LogSink?.Invoke(s);
		static string Str(object message) => message?.ToString() ?? "Null";
		public static void Log(object message) => Write(Str(message));
		public static void LogWarning(object message) => Write("Warning: " + Str(message));
		public static void LogError(object message) => Write("Error: " + Str(message));
	}
}
