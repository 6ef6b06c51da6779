// Stand-in for the Unity engine (not rebuilt): ParticleEmitter, ParticleSystem (no particles).
namespace UnityEngine {
	public class ParticleEmitter : Component {
		public bool emit { get; set; } = true;
	}

	public class ParticleSystem : Component {
		public float duration { get; set; } = 5f;
	}
}
