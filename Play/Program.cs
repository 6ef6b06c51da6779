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
		Console.WriteLine("ready: type Component.Method [args], frames N, show PATH, gui, click LABEL, tilt X Y Z, touch|leave NAME [BY], hit front|left|right, background, foreground or quit");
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

	/// One typed line: `frames N`, `show PATH`, `gui`, the device's and the engine's part (`tilt`, `touch`, `leave`, `hit`,
	/// `background`, `foreground`, `click`), or `Component.Method [args]` invoked as a button's onClick would; then one frame.
	public static string Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string answer = "ok";
		try {
			switch (words[0]) {
				case "frames":
					Engine.RunFrames(int.Parse(words[1]));
					return "frame " + Engine.FrameCount;
				case "show":
					return Show(line.Substring(5).Trim());
				case "gui":
					return string.Join("\n", GUI.Labels);
				case "tilt":
					Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
					break;
				case "touch":
				case "leave":
					GameObject met = Contact(words[0] == "touch" ? "OnTriggerEnter" : "OnTriggerExit", words[1], words.Length > 2 ? words[2] : "Controller");
					if (met == null) {
						return "nothing matches " + words[1];
					}
					answer += " " + met.name;
					break;
				case "hit":
					Hit(words[1]);
					break;
				case "background":
				case "foreground":
					Engine.Pause(words[0] == "background");
					break;
				case "click":
					GUILayout.Click = line.Substring(5).Trim();
					break;
				default:
					if (!words[0].Contains('.')) {
						return "unknown line";
					}
					Tap(words[0], words.Skip(1).ToArray());
					break;
			}
			Engine.Step();
			return answer;
		} catch (Exception e) {
			return "error: " + (e.InnerException ?? e).Message;
		}
	}

	static float Number(string value) {
		return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// Scene objects, inactive too, named NAME, at the path NAME, or carrying a script of that type; created by nothing.
	static GameObject[] Objects(string name) {
		return Engine.SceneObjects().Where(g => g.GetComponents<Component>().Any(c => c.GetType().Name == name) || Engine.At(g, name))
			.OrderBy(g => g.activeInHierarchy ? 0 : 1).ToArray();
	}

	static GameObject Ship() {
		return Objects("Controller").FirstOrDefault(g => g.activeInHierarchy);
	}

	/// The engine's trigger contact: the collider of BY enters or leaves that of the live object NAME nearest the ship (a
	/// disabled collider meets nothing); the scripts of both objects get the other's collider. Null: nothing matches.
	static GameObject Contact(string message, string name, string by) {
		GameObject other = Objects(by).FirstOrDefault(g => g.activeInHierarchy);
		if (other == null) {
			return null;
		}
		GameObject ship = Ship();
		Vector3 shipPosition = ship == null ? Vector3.zero : ship.transform.position;
		GameObject met = Objects(name).Where(g => g.activeInHierarchy && g != other && g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled)
			.OrderBy(g => Vector3.Distance(g.transform.position, shipPosition)).FirstOrDefault();
		if (met != null) {
			Engine.Send(met, message, other.GetComponent<Collider>());
			Engine.Send(other, message, met.GetComponent<Collider>());
		}
		return met;
	}

	/// The ship meets a wall ahead of it (it travels along -forward, as the scripts read it) or on its left or right: a
	/// collider of the portion nearest the ship, as the track's walls are, with one contact whose normal points to the ship.
	static void Hit(string side) {
		GameObject ship = Ship();
		if (ship == null) {
			throw new ArgumentException("no ship");
		}
		Transform s = ship.transform;
		Vector3 toWall = side == "front" ? -s.forward : side == "left" ? s.right : side == "right" ? -s.right : throw new ArgumentException("hit front, left or right");
		GameObject portion = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<Piece>() != null).Select(g => g.transform.root.gameObject)
			.OrderBy(g => Vector3.Distance(g.transform.position, s.position)).FirstOrDefault();
		GameObject wall = new GameObject("Wall", typeof(BoxCollider));
		wall.transform.parent = portion == null ? null : portion.transform;
		wall.transform.position = s.position + toWall * 2f;
		Collider collider = wall.GetComponent<Collider>();
		Engine.Send(ship, "OnCollisionEnter", new Collision(collider, new ContactPoint { point = wall.transform.position, normal = -toWall, otherCollider = collider }));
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

	/// An engine object's argument is typed as its object's path (inactive objects too): that object, or its component of
	/// that type; a Toggle is flipped first, as the player's tap flips it.
	static object Convert(string value, Type type) {
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			GameObject go = Objects(value).FirstOrDefault();
			if (go == null) {
				throw new ArgumentException("no object " + value);
			}
			if (type.IsAssignableFrom(typeof(GameObject))) {
				return go;
			}
			Component c = go.GetComponent(type);
			if (c is Toggle toggle) {
				toggle.isOn = !toggle.isOn;
			}
			return c;
		}
		return type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
