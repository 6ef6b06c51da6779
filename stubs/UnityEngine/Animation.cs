// Stand-in for the Unity engine (not rebuilt): Animation, AnimationClip (inert; nothing animates).
namespace UnityEngine {
	public class Animation : Behaviour {
		public bool Play(string animation) => true;
		public void AddClip(AnimationClip clip, string newName) { }
	}

	public class AnimationClip : Object {
		public float length { get; set; } = 0.5f;
	}
}
