// Stand-in for the Unity engine (not rebuilt): Animator, AnimatorStateInfo, RuntimeAnimatorController (inert; the state is the last one played, bool parameters kept).
namespace UnityEngine {
	public class Animator : Behaviour {
		int stateHash;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nameHash = stateHash };
		public void Play(string stateName) { stateHash = StringToHash(stateName); }
		readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
		public void SetInteger(string name, int value) { }
		public void SetTrigger(string name) { }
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
	}
}
