// Stand-in for the Unity engine (not rebuilt): the host entry (Engine: world reset, levels, frame loop, messages), Time, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static float FixedStep { get; set; } = 0.02f;
		public static int FrameCount { get; private set; }
		public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Action<string> LogSink { get; set; } = Console.WriteLine;
		// Exceptions thrown by scripts during messages and coroutines: logged and kept here, and the frame goes on (as the engine does).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<Object, double> destroyQueue = new Dictionary<Object, double>(ReferenceEqualityComparer.Instance);
		internal static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
		internal static bool inStep, loading;
		internal static Action pendingLoad;
		static readonly SortedDictionary<int, (string name, Action build)> levels = new SortedDictionary<int, (string, Action)>();
		static readonly List<(int frame, Action action)> later = new List<(int, Action)>();

		// Fresh world: every object gone without messages, no levels, time 0, prefs from that folder.
		public static void Reset(string persistentDataPath) {
			PlayerPrefs.Save();
			foreach (GameObject g in GameObject.all) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			GameObject.all.Clear(); behaviours.Clear(); Coroutines.running.Clear(); destroyQueue.Clear(); ops.Clear(); later.Clear(); levels.Clear();
			pendingLoad = null; inStep = loading = false; FrameCount = 0;
			Exceptions.Clear();
			Resources.cache.Clear();
			Time.Reset();
			Input.acceleration = Vector3.zero;
			GUI.Labels.Clear(); GUILayout.Click = null;
			Application.Reset(persistentDataPath);
			PlayerPrefs.Load();
		}

		public static void RegisterLevel(int index, string name, Action build) { levels[index] = (name, build); }
		internal static int LevelCount => levels.Count == 0 ? 0 : levels.Keys.Max() + 1;
		internal static int LevelIndex(string name) { foreach (var l in levels) if (l.Value.name == name) return l.Key; return -1; }
		internal static bool HasLevel(int index, string what) {
			if (levels.ContainsKey(index)) return true;
			Debug.LogError("Level '" + what + "' couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		// Drops the scene (not the DontDestroyOnLoad objects) unless additive, builds the level, then (as a scene load) Awake/OnEnable
		// for the objects built, then OnLevelWasLoaded.
		internal static void LoadNow(int index, bool additive) {
			if (!additive)
				foreach (GameObject g in GameObject.all.ToArray())
					if (!g.destroyed && g.tr.parentT == null && !g.outOfScene && !g.keep) DestroyNow(g);
			Application.loadedLevel = index;
			Application.loadedLevelName = levels[index].name;
			loading = true;
			try { levels[index].build(); } catch (Exception e) { Report(e); } finally { loading = false; }
			GameObject[] built = GameObject.all.Where(g => g.fresh).ToArray();
			foreach (GameObject g in built) g.fresh = false;
			foreach (GameObject g in built) GameObject.Refresh(g);
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.on && !mb.destroyed) Call(mb, "OnLevelWasLoaded", index);
		}

		// One frame: Later actions, level loads, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys.
		public static void Step() {
			if (inStep) throw new InvalidOperationException("Engine.Step called during a frame");
			inStep = true;
			try {
				FrameCount++;
				Time.Advance();
				WWW.WaitPending();
				RunLater();
				foreach (AsyncOperation op in ops.ToArray()) {
					if (op.frame >= FrameCount) continue;
					if (op.progress < 0.9f) op.progress = 0.9f;
					else if (op.allowSceneActivation) { ops.Remove(op); op.activate(); op.progress = 1f; op.isDone = true; }
				}
				RunStarts();
				Broadcast("FixedUpdate");
				Coroutines.Resume(Coroutines.Fixed);
				RunStarts();
				Broadcast("Update");
				Coroutines.Resume(Coroutines.Frame);
				Broadcast("LateUpdate");
				GUI.Labels.Clear();
				Broadcast("OnGUI");
				GUILayout.Click = null;
				Coroutines.Resume(Coroutines.End);
				for (int i = 0; i < 10; i++) {
					Object[] due = destroyQueue.Where(p => p.Value <= Time.now + 1e-6).Select(p => p.Key).ToArray();
					if (due.Length == 0) break;
					foreach (Object o in due) DestroyNow(o);
				}
				if (pendingLoad != null) { Action load = pendingLoad; pendingLoad = null; load(); }
				behaviours.RemoveAll(b => b.destroyed);
				GameObject.all.RemoveAll(g => g.destroyed);
				Coroutines.running.RemoveAll(c => c.done);
			} finally { inStep = false; }
			PlayerPrefs.Save();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static bool RunUntil(Func<bool> condition, int maxFrames) {
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
			return condition();
		}

		// The scene's objects, inactive ones too (the host looks objects up without creating any).
		public static GameObject[] SceneObjects() => GameObject.all.Where(g => !g.destroyed && g.InScene).ToArray();
		// Whether the object stands at that path, as GameObject.Find reads one ("a/b/c"; a leading '/' anchors it at a root).
		public static bool At(GameObject g, string path) => GameObject.Matches(g, path.Trim('/').Split('/'), path.StartsWith("/"));

		public static void Pause(bool paused) { foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.on && !mb.destroyed) Call(mb, "OnApplicationPause", paused); }

		// An engine message by name to the enabled scripts on target (private methods too; the argument is dropped for a method without parameter).
		public static void Send(GameObject target, string message, object arg = null) {
			if (!target) return;
			foreach (Component c in target.comps.ToArray()) if (c is MonoBehaviour mb && mb.en && !mb.destroyed) Call(mb, message, arg);
		}

		// Runs at the start of the frame `frames` frames from now.
		public static void Later(Action action, int frames = 1) { later.Add((FrameCount + Math.Max(1, frames), action)); }

		static void RunLater() {
			while (true) {
				var due = later.Where(l => l.frame <= FrameCount).ToList();
				if (due.Count == 0) return;
				later.RemoveAll(l => l.frame <= FrameCount);
				foreach (var l in due) try { l.action(); } catch (Exception e) { Report(e); }
			}
		}

		static void RunStarts() {
			for (int round = 0; round < 100; round++) {
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.on && !mb.destroyed) { mb.started = true; any = true; Call(mb, "Start"); }
				if (!any) return;
			}
		}

		static void Broadcast(string message) {
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.on && mb.started && !mb.destroyed && mb.go.live) Call(mb, message);
		}

		// Destroys now: OnDisable, then OnDestroy (scripts that woke), coroutines end, the objects compare equal to null.
		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			destroyQueue.Remove(o);
			if (o is GameObject g) {
				var tree = new List<GameObject>();
				g.Subtree(tree);
				var scripts = tree.SelectMany(x => x.comps).OfType<MonoBehaviour>().ToArray();
				foreach (MonoBehaviour mb in scripts) { Coroutines.Kill(mb); if (mb.on) { mb.on = false; Call(mb, "OnDisable"); } }
				foreach (MonoBehaviour mb in scripts) if (mb.awoken) Call(mb, "OnDestroy");
				g.tr.Attach(null);
				foreach (GameObject x in tree) { x.destroyed = true; x.live = false; foreach (Component c in x.comps) c.destroyed = true; }
			} else if (o is Component c) {
				if (c is MonoBehaviour mb) {
					Coroutines.Kill(mb);
					if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			} else o.destroyed = true;
		}

		// Engine messages: found by name on the script's class and its bases (private too), cached per class.
		static readonly Dictionary<(Type, string), (MethodInfo m, int n)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();

		internal static void Call(MonoBehaviour target, string message, object arg = null) {
			Type type = target.GetType();
			if (!methods.TryGetValue((type, message), out var found)) {
				found = (null, 0);
				for (Type t = type; found.m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
					if (m != null) found = (m, m.GetParameters().Length);
				}
				methods[(type, message)] = found;
			}
			if (found.m == null) return;
			try {
				object r = found.m.Invoke(target, found.n == 0 ? null : new[] { arg });
				if (r is IEnumerator e && target.go.activeInHierarchy) target.StartCoroutine(e);
			} catch (TargetInvocationException e) { Report(e.InnerException ?? e); } catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e) {
			Exceptions.Add(e);
			LogSink?.Invoke("Exception: " + e);
		}
	}

	// Game time advances by Engine.FixedStep * timeScale per frame (deterministic); realtimeSinceStartup is the unscaled game time.
	public static class Time {
		internal static double now, real;
		public static float time => (float)now;
		public static float deltaTime { get; private set; } = Engine.FixedStep;
		public static float realtimeSinceStartup => (float)real;
		public static float timeScale { get; set; } = 1f;
		internal static void Advance() { deltaTime = Engine.FixedStep * timeScale; now += deltaTime; real += Engine.FixedStep; }
		internal static void Reset() { now = real = 0; timeScale = 1f; deltaTime = Engine.FixedStep; }
	}

	// No device: the tilt is set by tests or the host.
	public static class Input {
		public static Vector3 acceleration { get; set; }
	}
}
