// Stand-in for the Unity engine (not rebuilt): Object (name, destroyed objects equal to null, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	/// <summary>
	/// Base of all engine objects: a destroyed object compares equal to null. Destroy only queues
	/// the object, keeping its earliest due time. Instantiate rebuilds the object tree and copies
	/// fields by reflection.
	/// </summary>
	public class Object {
		internal bool destroyed;
		string objName = "";

		// A component's name is its object's name.
		public string name {
			get => this is Component c && c.go != null ? c.go.name : objName;
			set { if (this is Component c && c.go != null) c.go.name = value; else objName = value; }
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";
		/// <summary>
		/// A runtime hash code, which two live objects may share, unlike Unity's instance IDs.
		/// </summary>
		public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		// Removed at the end of the frame (t seconds of game time later with a delay).
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) {
			if (!obj) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			double due = Time.now + Math.Max(0f, t);
			if (!Engine.destroyQueue.TryGetValue(obj, out double d) || due < d) Engine.destroyQueue[obj] = due;
		}
		public static void DestroyImmediate(Object obj) { if (obj && !(obj is Transform)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject g = target as GameObject ?? (target as Component)?.go;
			if (g) g.tr.root.go.keep = true;
		}

		// Components (or GameObjects) on active objects of the scene.
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) => GameObject.all.Where(g => g.activeInHierarchy)
			.SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.comps.Where(type.IsInstanceOfType).Cast<Object>()).ToArray();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		// Deep copy of the object tree with its components' serialized fields; references inside the tree point to the copies.
		static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null) {
				var copy = (Object)Cloner.Copy(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component).ToArray()) Cloner.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			root.outOfScene = false;
			if (pos.HasValue) root.tr.position = pos.Value;
			if (rot.HasValue) root.tr.rotation = rot.Value;
			GameObject.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Dictionary<object, object> map) {
			var g = new GameObject(s.name, true) { placeholder = s.placeholder, tag = s.tag, layer = s.layer, self = s.self };
			map[s] = g;
			map[s.tr] = g.tr;
			g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
			foreach (Component c in s.comps) if (!(c is Transform)) map[c] = g.AddRaw(c.GetType());
			foreach (Transform ch in s.tr.children) {
				GameObject cg = CloneTree(ch.go, map);
				cg.tr.Attach(g.tr);
				cg.outOfScene = false;
			}
			return g;
		}
	}

	// Field copying for Instantiate: the project's scripts copy their serialized fields (public or [SerializeField], of types the engine
	// serializes); the engine's own components copy all their state.
	static class Cloner {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static void CopyFields(Component s, Component d, Dictionary<object, object> map) {
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType) {
				bool all = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Fields))
					if (all || Serialized(f)) f.SetValue(d, Copy(f.GetValue(s), map, false));
			}
			if (s is Behaviour b) ((Behaviour)d).en = b.en;
		}

		static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);

		static bool SerializableType(Type t) {
			if (t.IsArray) t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine || Plain(t);
		}

		static bool Plain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.Assembly.GetName().Name.StartsWith("System") && t.Assembly != typeof(object).Assembly;

		internal static object Copy(object v, Dictionary<object, object> map, bool top) {
			if (v == null || v is string || v is Delegate || v is MemberInfo || v.GetType().IsValueType) return v;
			if (!top && v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (map.TryGetValue(v, out object done)) return done;
			Type t = v.GetType();
			if (v is Array a) {
				var c = (Array)a.Clone();
				map[v] = c;
				if (a.Rank == 1 && !t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), map, false), i);
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var c = (IList)Activator.CreateInstance(t);
				map[v] = c;
				foreach (object e in (IList)v) c.Add(Copy(e, map, false));
				return c;
			}
			if (!top && t.Assembly != engine && !Plain(t)) return v;
			object n = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(Fields)) f.SetValue(n, Copy(f.GetValue(v), map, false));
			return n;
		}
	}
}
