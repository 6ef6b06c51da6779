// The start program: the host's part only. It builds the scenes (Scenes), points the server urls at the stand-in
// server (setting GAME_SERVER), runs the frame loop at a fixed step and reads typed lines as the player's taps.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public const int bootFrames = 300;

	public static int Main(string[] args) {
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Environment.CurrentDirectory, "save");
		GameServer.GameServer server = null;
		string url = Environment.GetEnvironmentVariable("GAME_SERVER");
		if (string.IsNullOrEmpty(url)) {
			url = GameServer.GameServer.UrlFromSetting();
			server = new GameServer.GameServer(new Uri(url).Port, Path.Combine(AppContext.BaseDirectory, "Resources/Plugins/StreamLanguage/conf_base.json"), dataPath);
			server.Start();
		}
		Boot(dataPath, url);
		Console.WriteLine("ready: type Component.Method [args], frames N, show PATH or quit");
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "quit") {
				break;
			}
			if (line.Length > 0) {
				Console.WriteLine(Run(line));
			}
		}
		if (server != null) {
			server.Stop();
		}
		return 0;
	}

	/// A fresh world: level 0 loads, then the frames run until the main menu is up.
	public static void Boot(string dataPath, string serverUrl) {
		Engine.Reset(dataPath);
		Scenes.Register();
		// The studio's servers are replaced by the stand-in at this url (setting GAME_SERVER).
		SmartConfigConnections.urlSmartConfProd = serverUrl;
		SmartConfigConnections.urlBaseUserDRASAREXProd = serverUrl;
		Application.LoadLevel(Scenes.levelBoot);
		Engine.RunFrames(bootFrames);
	}

	/// One typed line: `frames N`, `show PATH`, or `Component.Method [args]` invoked as a button's onClick would.
	public static string Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			if (words[0] == "frames") {
				Engine.RunFrames(int.Parse(words[1]));
				return "frame " + Engine.FrameCount;
			}
			if (words[0] == "show") {
				return Show(line.Substring(5).Trim());
			}
			Tap(words[0], words.Skip(1).ToArray());
			Engine.Step();
			return "ok";
		} catch (Exception e) {
			return "error: " + (e.InnerException ?? e).Message;
		}
	}

	public static string Show(string path) {
		GameObject go = GameObject.Find(path);
		Text text = go == null ? null : go.GetComponent<Text>();
		return text == null ? "(no text at " + path + ")" : text.text;
	}

	/// Invokes Method on the first live component of that type, converting the typed arguments.
	public static object Tap(string target, params string[] args) {
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		Type type = typeof(GameLoader).Assembly.GetType(typeName) ?? typeof(Engine).Assembly.GetType("UnityEngine." + typeName);
		if (type == null) {
			throw new ArgumentException("no type " + typeName);
		}
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
		if (method == null) {
			throw new ArgumentException("no method " + target);
		}
		object instance = null;
		if (!method.IsStatic) {
			instance = UnityEngine.Object.FindObjectOfType(type);
			if (instance == null) {
				throw new ArgumentException("no live " + typeName);
			}
		}
		ParameterInfo[] ps = method.GetParameters();
		object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		return method.Invoke(instance, values);
	}

	static object Convert(string value, Type type) {
		return type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
