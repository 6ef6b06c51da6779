// Stand-in for the Unity engine (not rebuilt): Transform (hierarchy and position/rotation maths), RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	// Local position/rotation/scale are stored; world values go through the parent chain.
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform() { }

		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position {
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up { get => rotation * Vector3.up; set => rotation = FromTo(Vector3.up, value); }
		// The shortest rotation taking a onto b (the engine's FromToRotation).
		static Quaternion FromTo(Vector3 a, Vector3 b) {
			Vector3 axis = Vector3.Cross(a, b);
			if (axis.sqrMagnitude < 1e-12f) axis = Vector3.Dot(a, b) >= 0f ? a : Vector3.Cross(a, Mathf.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up);
			return Quaternion.AngleAxis(Vector3.Angle(a, b), axis);
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = lr * Vector3.Scale(ls, p) + lp;
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(lr) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Translate(Vector3 t) => Translate(t, Space.Self);
		public void Translate(Vector3 t, Space relativeTo) => position = position + (relativeTo == Space.Self ? TransformDirection(t) : t);

		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo) => Turn(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Turn(Quaternion q, Space relativeTo) { if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation; }

		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (!p) p = null;
			if (ReferenceEquals(p, parentT)) return;
			Vector3 wp = position; Quaternion wr = rotation;
			Attach(p);
			if (worldPositionStays) { position = wp; rotation = wr; }
			GameObject.Refresh(go);
		}
		// Re-parents without announcing anything.
		internal void Attach(Transform p) {
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

		public int childCount => children.Count;
		// On a placeholder, missing children are added blank.
		public Transform GetChild(int index) {
			if (go.placeholder) while (children.Count <= index) NewChild("Child" + children.Count);
			return children[index];
		}
		// A direct child by name, or a path "a/b"; inactive ones too.
		public Transform Find(string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				Transform next = t.children.Find(c => c.go.name == part);
				// Unity's Find returns null for a missing name; here a placeholder creates the
				// child instead.
				if (next == null && t.go.placeholder) next = t.NewChild(part);
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		Transform NewChild(string n) {
			var g = new GameObject(n) { placeholder = true };
			g.tr.SetParent(this, false);
			return g.tr;
		}

		/// <summary>
		/// This enumerates a copy, so children added or removed during the loop are not seen. Unity
		/// walks the live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	// Every object's transform is one of these (the UI code asks any object for it).
	public class RectTransform : Transform {
		internal RectTransform() { }
		public Vector2 sizeDelta { get; set; }
	}
}
