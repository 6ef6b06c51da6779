// Stand-in for the Unity engine (not rebuilt): Resources (files under Engine.ResourcesRoot), TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	// path = the file's path under ResourcesRoot without extension. .prefab: a placeholder prefab (see Prefab); .anim, images, sounds,
	// .mat, .controller: a blank asset named after the file; any other file: a TextAsset. Each asset is loaded once.
	public static class Resources {
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();
		static readonly Assembly engine = typeof(Object).Assembly;

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		// A missing file gives null, except for a typed asset (Sprite, AudioClip...), which is blank.
		public static Object Load(string path, Type type) {
			string file = Find(path, type);
			if (file != null) return LoadFile(file, type);
			if (type == typeof(Object) || type == typeof(TextAsset) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			return Cached("?" + path + "|" + type.FullName, () => Blank(type, Path.GetFileName(path.TrimEnd('/'))));
		}

		// Every file in the folder and its subfolders, in name order.
		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type type) {
			string dir = Path.Combine(Engine.ResourcesRoot, path.Trim('/'));
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(Visible).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => LoadFile(f, type)).Where(o => o != null).ToArray();
		}
		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

		static bool Visible(string f) => !Path.GetFileName(f).StartsWith(".") && !f.EndsWith(".meta");

		static string Find(string path, Type type) {
			string full = Path.Combine(Engine.ResourcesRoot, path.Trim('/')), dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir).Where(f => Visible(f) && (Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name))
				.OrderBy(f => f, StringComparer.Ordinal).ToArray();
			return files.FirstOrDefault(f => Fits(Kind(f), type)) ?? files.FirstOrDefault();
		}

		static Type Kind(string file) {
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".prefab": return typeof(GameObject);
				case ".anim": return EngineType("AnimationClip");
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".gif": return EngineType("Texture2D");
				case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff": return EngineType("AudioClip");
				case ".mat": return EngineType("Material");
				case ".controller": return EngineType("RuntimeAnimatorController");
				default: return typeof(TextAsset);
			}
		}
		static Type EngineType(string name) => engine.GetType("UnityEngine." + name) ?? typeof(Object);

		static bool Fits(Type kind, Type type) => type == typeof(Object) || type.IsAssignableFrom(kind)
			|| (kind == typeof(GameObject) ? typeof(Component).IsAssignableFrom(type)
				: kind != typeof(TextAsset) && type != typeof(TextAsset) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type));

		static Object LoadFile(string file, Type type) {
			Type kind = Kind(file);
			if (!Fits(kind, type)) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			if (kind == typeof(GameObject)) {
				var g = (GameObject)Cached(file, () => Prefab(file));
				return typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : g;
			}
			if (kind == typeof(TextAsset)) return Cached(file, () => new TextAsset(File.ReadAllText(file)) { name = name });
			Type want = type == typeof(Object) || type.IsAbstract ? kind : type;
			return Cached(file + "|" + want.FullName, () => Blank(want, name));
		}

		static Object Cached(string key, Func<Object> make) {
			if (cache.TryGetValue(key, out Object o) && o) return o;
			return cache[key] = make();
		}

		static Object Blank(Type type, string name) {
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// A placeholder prefab: a template object out of the scene, named after the file, carrying the scripts its lines name
		// (one a line: "TypeName", or "child/path: TypeName" for a child; "tag=X" sets the tag; # starts a comment line).
		static GameObject Prefab(string file) {
			var g = new GameObject(Path.GetFileNameWithoutExtension(file), true) { placeholder = true };
			foreach (string raw in File.ReadAllLines(file)) {
				string line = raw.Trim();
				if (line == "" || line.StartsWith("#") || line.StartsWith("//")) continue;
				GameObject target = g;
				int colon = line.IndexOf(':');
				if (colon >= 0) {
					string child = line.Substring(0, colon).Trim();
					if (child != "") target = g.tr.Find(child).go;
					line = line.Substring(colon + 1);
				}
				foreach (string word in line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries)) {
					if (word.StartsWith("tag=")) { target.tag = word.Substring(4); continue; }
					Type t = ScriptType(word);
					if (t == null) Debug.LogWarning("Resources: no component type '" + word + "' for " + file);
					else target.AddComponent(t);
				}
			}
			return g;
		}

		// A component type by full or short name across the loaded assemblies (the project's before the engine's).
		static Type ScriptType(string name) {
			if (scripts.TryGetValue(name, out Type t)) return t;
			var asms = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.GetName().Name.StartsWith("System") && !a.GetName().Name.StartsWith("Microsoft"))
				.OrderBy(a => a == engine ? 1 : 0).ToArray();
			t = asms.Select(a => a.GetType(name)).FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x))
				?? asms.SelectMany(Types).FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			if (t != null) scripts[name] = t;
			return t;
		}
		static IEnumerable<Type> Types(Assembly a) {
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); }
		}
	}

	public class TextAsset : Object {
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text ?? ""; }
		public string text { get; }
		public override string ToString() => text;
	}
}
