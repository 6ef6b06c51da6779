// Stand-in for the Unity engine (not rebuilt): GameObject, Component, Behaviour, MonoBehaviour, SerializeField, scene placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Scene objects kept in one static list; activation changes reach scripts through Refresh,
	/// which calls Awake/OnEnable or OnDisable on the subtree. Objects a level builder creates
	/// wait, marked fresh, until the level is built.
	/// </summary>
	public sealed class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		// self: activeSelf; live: activeInHierarchy as last announced to the scripts; keep: DontDestroyOnLoad;
		// outOfScene: a prefab template (root only); placeholder: stands for a scene object nobody built.
		// fresh: built by a level's builder, announced when the whole level is built.
		internal bool self = true, live, keep, outOfScene, placeholder, fresh;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { Init(name); Refresh(this); }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool template) { Init(name); outOfScene = template; }
		/// <summary>
		/// Every object gets a RectTransform, unlike Unity, where only UI objects do and others get
		/// a plain Transform.
		/// </summary>
		void Init(string n) { fresh = Engine.loading; name = n; tr = new RectTransform { go = this }; comps.Add(tr); all.Add(this); }

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public GameObject gameObject => this;
		public Transform transform => tr;
		public bool activeSelf => self;
		public bool activeInHierarchy => !destroyed && Chain && InScene;
		internal bool Chain => self && (tr.parentT == null || tr.parentT.go.Chain);
		internal bool InScene => !tr.root.go.outOfScene;
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value) {
			if (self == value) return;
			self = value;
			Refresh(this);
		}

		// Announces activation changes in the subtree: Awake/OnEnable, or OnDisable (and the end of its coroutines).
		internal static void Refresh(GameObject g) {
			if (g.fresh) return;
			bool now = g.activeInHierarchy;
			if (now != g.live) {
				g.live = now;
				foreach (Component c in g.comps.ToArray()) {
					if (g.live != now) break;
					if (c is MonoBehaviour mb && !c.destroyed) { if (now) mb.Activate(); else mb.Deactivate(); }
				}
			}
			foreach (Transform ch in g.tr.children.ToArray()) Refresh(ch.go);
		}

		internal void Subtree(List<GameObject> into) { into.Add(this); foreach (Transform ch in tr.children) ch.go.Subtree(into); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) {
			if (typeof(Transform).IsAssignableFrom(t)) return tr;
			Component c = AddRaw(t);
			// Null serialized GameObject, component or asset fields are filled with placeholder
			// children or blank assets, where Unity leaves object references null.
			Placeholders.Fill(c);
			if (c is MonoBehaviour mb && live) mb.Activate();
			return c;
		}
		internal Component AddRaw(Type t) {
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			return c;
		}

		// On a placeholder an engine component that is asked for is added, as the scene would have held it.
		public T GetComponent<T>() => GetComponent(typeof(T)) is T x ? x : default;
		public Component GetComponent(Type t) {
			foreach (Component c in comps) if (t.IsInstanceOfType(c)) return c;
			// Unity returns null for a missing component; a placeholder here adds an engine
			// component instead.
			return placeholder && Placeholders.Addable(t) ? AddComponent(t) : null;
		}
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) {
			var list = new List<Component>();
			Collect(typeof(T), includeInactive, list, true);
			// The same adding happens here, where Unity would return null.
			if (list.Count == 0 && placeholder && (includeInactive || activeInHierarchy) && Placeholders.Addable(typeof(T))) list.Add(AddComponent(typeof(T)));
			return list.Count > 0 && list[0] is T x ? x : default;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<Component>();
			Collect(typeof(T), includeInactive, list, false);
			return list.OfType<T>().ToArray();
		}
		internal void Collect(Type t, bool inactive, List<Component> into, bool first) {
			if (!inactive && !Chain) return;
			foreach (Component c in comps) if (t.IsInstanceOfType(c)) { into.Add(c); if (first) return; }
			foreach (Transform ch in tr.children) { ch.go.Collect(t, inactive, into, first); if (first && into.Count > 0) return; }
		}

		// Active objects only. "a/b/c" is a path (a leading '/' anchors it at a root). A path naming no object at all
		// creates blank placeholder objects along it.
		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			bool exists = false;
			foreach (GameObject g in all) {
				if (g.destroyed || !g.InScene || !Matches(g, parts, rooted)) continue;
				if (g.activeInHierarchy) return g;
				exists = true;
			}
			// Unity's Find returns null for any path it cannot match; the placeholder building
			// below has no Unity counterpart.
			if (exists) return null;
			GameObject cur = null;
			foreach (string p in parts) {
				IEnumerable<GameObject> candidates = cur == null
					? all.Where(g => !g.destroyed && g.InScene && g.name == p).OrderBy(g => g.tr.parentT == null ? 0 : 1)
					: cur.tr.children.Select(c => c.go).Where(g => g.name == p);
				GameObject next = candidates.OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
				if (next == null) {
					next = new GameObject(p) { placeholder = true };
					if (cur != null) next.tr.SetParent(cur.tr, false);
				}
				cur = next;
			}
			return cur.activeInHierarchy ? cur : null;
		}
		internal static bool Matches(GameObject g, string[] parts, bool rooted) {
			Transform t = g.tr;
			for (int i = parts.Length - 1; i >= 0; i--) {
				if (t == null || t.go.name != parts[i]) return false;
				t = t.parentT;
			}
			return !rooted || t == null;
		}

		/// <summary>
		/// A tag that is not defined just finds nothing here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		internal bool en = true;
		// OnEnable/OnDisable follow, on an active object.
		public bool enabled {
			get => en;
			set {
				if (en == value) return;
				en = value;
				if (!(this is MonoBehaviour mb) || go == null || !go.live || !mb.awoken || destroyed) return;
				if (value && !mb.on) { mb.on = true; Engine.Call(mb, "OnEnable"); }
				else if (!value && mb.on) { mb.on = false; Engine.Call(mb, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		// awoken: Awake ran; on: enabled on an active object (OnEnable announced); started: Start ran.
		internal bool awoken, on, started;

		internal void Activate() {
			if (!awoken) {
				awoken = true;
				Engine.Call(this, "Awake");
				if (!go.live || destroyed) return;
			}
			if (en && !on) { on = true; Engine.Call(this, "OnEnable"); }
		}
		internal void Deactivate() {
			Coroutines.Kill(this);
			if (on) { on = false; Engine.Call(this, "OnDisable"); }
		}

		// Runs to its first yield now; dies with its object's deactivation or destruction.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (go == null || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, null);
		}
		// The coroutine started with this same enumerator.
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Coroutines.running) if (c.owner == this && c.routine == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
		public void StopAllCoroutines() => Coroutines.Kill(this);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	// The scene stand-in: what the scene file would have filled in.
	static class Placeholders {
		static readonly Assembly engine = typeof(Object).Assembly;
		[ThreadStatic] static int depth;

		internal static bool Addable(Type t) => t.Assembly == engine && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
			&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

		// Null public/[SerializeField] fields of engine types: GameObject/Component -> a placeholder child named after the field
		// (with that component); asset -> a blank asset named after the field; arrays/lists of them -> empty; engine data classes -> new.
		internal static void Fill(Component c) {
			if (depth > 2) return;
			depth++;
			try {
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
						object v = Blank(f.FieldType, f.Name, c);
						if (v != null) f.SetValue(c, v);
					}
			} finally { depth--; }
		}

		static object Blank(Type ft, string name, Component owner) {
			if (ft.IsArray) return ft.GetArrayRank() == 1 && ft.GetElementType().Assembly == engine ? Array.CreateInstance(ft.GetElementType(), 0) : null;
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return ft.GetGenericArguments()[0].Assembly == engine ? Activator.CreateInstance(ft) : null;
			if (ft.Assembly != engine || ft.IsAbstract || ft.IsInterface) return null;
			if (ft == typeof(GameObject)) return Child(owner, name);
			if (typeof(Transform).IsAssignableFrom(ft)) return Child(owner, name).tr;
			if (typeof(Component).IsAssignableFrom(ft)) return Addable(ft) ? Child(owner, name).AddComponent(ft) : null;
			if (typeof(Object).IsAssignableFrom(ft)) { var o = (Object)Activator.CreateInstance(ft, true); o.name = name; return o; }
			bool data = ft.IsClass && (ft.Namespace ?? "").StartsWith("UnityEngine") && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null;
			return data ? Activator.CreateInstance(ft) : null;
		}

		static GameObject Child(Component owner, string name) {
			var g = new GameObject(name) { placeholder = true };
			g.tr.SetParent(owner.go.tr, false);
			return g;
		}
	}
}
