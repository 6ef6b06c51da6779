// Stand-in for the Unity engine (not rebuilt): Mathf.
using System;

namespace UnityEngine {
	/// <summary>
	/// Unity's math helpers, computed with System.Math; Max takes only ints here, unlike Unity's,
	/// which also takes floats.
	/// </summary>
	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs(float f) => Math.Abs(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static float Exp(float p) => (float)Math.Exp(p);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		// Halves go to the even number, as the engine's.
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
		// t is clamped to 0..1.
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		public static float PingPong(float t, float length) {
			float l2 = length * 2f;
			t = Clamp(t - (float)Math.Floor(t / l2) * l2, 0f, l2);
			return length - Math.Abs(t - length);
		}
	}
}
