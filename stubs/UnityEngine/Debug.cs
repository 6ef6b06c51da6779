// Stand-in for the Unity engine (not rebuilt): Debug (log text goes to Engine.LogSink).
using System;

namespace UnityEngine {
	public static class Debug {
		static void Write(string s) => Engine.LogSink?.Invoke(s);
		static string Str(object message) => message?.ToString() ?? "Null";
		public static void Log(object message) => Write(Str(message));
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Write("Warning: " + Str(message));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write("Error: " + Str(message));
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => Write("Exception: " + exception);
	}
}
