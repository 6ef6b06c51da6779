// Stand-in for the Unity engine (not rebuilt): Random.
namespace UnityEngine {
	public static class Random {
		static readonly System.Random rng = new System.Random();
		// max excluded; min when equal; (max, min] when reversed.
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min == max ? min : min - rng.Next(0, min - max);
		// Both ends included.
		public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0);
	}
}
