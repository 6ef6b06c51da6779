// Stand-in for the Unity engine (not rebuilt): UnityAction, UnityEventBase, UnityEvent (runtime listeners only).
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public abstract class UnityEventBase {
		internal readonly List<UnityAction> calls = new List<UnityAction>();
		public void RemoveAllListeners() { calls.Clear(); }
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}
}
