// Stand-in for the Unity engine (not rebuilt): PlayerPrefs (a real store, saved as PlayerPrefs.json in Application.persistentDataPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine {
	/// <summary>
	/// Keeps all keys in a JSON file, loaded on first use and written after every change (at frame
	/// end inside a step). Unity instead uses a platform store and writes on Save or quit.
	/// </summary>
	public static class PlayerPrefs {
		class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store store;
		static bool dirty;
		static Store S { get { if (store == null) Load(); return store; } }
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Load() {
			dirty = false;
			try { store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : null; }
			catch (JsonException) { store = null; }
			store ??= new Store();
		}

		// Written at the end of each frame, or at once between frames.
		public static void Save() {
			if (!dirty || store == null) return;
			dirty = false;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
		}
		static void Changed() { dirty = true; if (!Engine.inStep) Save(); }

		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Changed(); }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Changed(); }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; Changed(); }
		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
		public static void DeleteAll() { store = new Store(); Changed(); }
	}
}
