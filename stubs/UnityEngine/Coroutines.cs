// Stand-in for the Unity engine (not rebuilt): coroutines, yield instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	// Scaled game time.
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;         // what it yielded last
		internal int frame;           // the frame it yielded in
		internal double until;        // WaitForSeconds: the game time to resume at
		internal bool done;
		internal Coroutine waiter;    // a coroutine waiting for this one
		internal Coroutine() { }
	}

	// A level load (progress 0, then 0.9, then 1 and isDone once allowSceneActivation).
	public class AsyncOperation : YieldInstruction {
		internal int frame;
		internal Action activate;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	internal static class Coroutines {
		internal const int Fixed = 0, Frame = 1, End = 2;
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		static bool inEnd;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine waiter) {
			var c = new Coroutine { owner = owner, routine = routine, waiter = waiter };
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Kill(MonoBehaviour owner) { foreach (Coroutine c in running) if (ReferenceEquals(c.owner, owner)) c.done = true; }

		// Runs to the next yield. A nested IEnumerator runs as a child coroutine; the parent resumes as soon as the child ends.
		static void Advance(Coroutine c) {
			while (!c.done) {
				bool more;
				try { more = c.routine.MoveNext(); } catch (Exception e) { Engine.Report(e); more = false; }
				if (c.done) return;
				if (!more) { Finish(c); return; }
				object y = c.routine.Current;
				if (y is IEnumerator nested) {
					var child = new Coroutine { owner = c.owner, routine = nested, waiter = c };
					c.wait = child;
					running.Add(child);
					Advance(child);
					return;
				}
				if (y is Coroutine co) {
					if (co.done) continue;
					co.waiter = c;
					c.wait = co;
					return;
				}
				c.wait = y;
				c.frame = Engine.FrameCount + (inEnd && y is WaitForEndOfFrame ? 1 : 0);
				if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
				return;
			}
		}

		static void Finish(Coroutine c) {
			c.done = true;
			Coroutine w = c.waiter;
			if (w != null && !w.done && ReferenceEquals(w.wait, c)) { w.wait = null; Advance(w); }
		}

		internal static void Resume(int phase) {
			inEnd = phase == End;
			try {
				foreach (Coroutine c in running.ToArray())
					if (!c.done && Ready(c, phase)) { c.wait = null; Advance(c); }
			} finally { inEnd = false; }
		}

		// null (or any other value): the next frame, after Update; WaitForSeconds/WWW/AsyncOperation: checked there too.
		static bool Ready(Coroutine c, int phase) {
			object w = c.wait;
			if (w is Coroutine) return false;
			if (w is WaitForEndOfFrame) return phase == End && c.frame <= Engine.FrameCount;
			if (w is WaitForFixedUpdate) return phase == Fixed && c.frame < Engine.FrameCount;
			if (phase != Frame || c.frame >= Engine.FrameCount) return false;
			if (w is WaitForSeconds) return Time.now + 1e-5 >= c.until;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}
	}
}
