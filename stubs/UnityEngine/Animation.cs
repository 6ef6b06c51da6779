// Stand-in for the Unity engine (not rebuilt): Animation, AnimationClip (inert; nothing animates).
namespace UnityEngine {
	public class Animation : Behaviour {
		public bool Play(string animation) => true;
		public void AddClip(AnimationClip clip, string newName) { }
	}

	public class AnimationClip : Object {
		public float length { get; set; } = 0.5f;
		/// The clip's animation events (asset data): at time seconds the method functionName is sent to the animated object.
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class AnimationEvent {
		public float time { get; set; }
		public string functionName { get; set; }
	}
}
