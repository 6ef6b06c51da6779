// Stand-in for the Unity engine (not rebuilt): AudioSource, AudioClip (silent; isPlaying follows Play/Stop/Pause).
namespace UnityEngine {
	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioClip : Object {
		public float length { get; set; } = 1f;
	}
}
