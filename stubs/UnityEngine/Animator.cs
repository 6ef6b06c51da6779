// Stand-in for the Unity engine (not rebuilt): Animator, AnimatorStateInfo, RuntimeAnimatorController (inert; the state is the last one played, bool parameters kept,
// a parameter set on starts the clip the controller names for it, whose events are sent to the object).
using System;

namespace UnityEngine {
	public class Animator : Behaviour {
		int stateHash;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nameHash = stateHash };
		public void Play(string stateName) { stateHash = StringToHash(stateName); }
		readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; if (value) Start(name); }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
		public void SetInteger(string name, int value) { }
		public void SetTrigger(string name) { Start(name); }
		void Start(string parameter) {
			if (!runtimeAnimatorController.clipOnParameter.TryGetValue(parameter, out AnimationClip clip)) return;
			foreach (AnimationEvent e in clip.events)
				Engine.Later(() => { if (this != null && gameObject.activeInHierarchy) Engine.Send(gameObject, e.functionName); }, (int)Math.Round(e.time / Engine.FixedStep));
		}
		// CRC-32 of the name, as the engine's.
		public static int StringToHash(string name) {
			uint c = 0xFFFFFFFF;
			foreach (char ch in name) { c ^= (byte)ch; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1; }
			return (int)~c;
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash { get; set; }
	}

	public class RuntimeAnimatorController : Object {
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
		/// The controller's transitions (asset data): the clip that a bool or trigger parameter starts.
		public System.Collections.Generic.Dictionary<string, AnimationClip> clipOnParameter { get; } = new System.Collections.Generic.Dictionary<string, AnimationClip>();
	}
}
