// Stand-in for the Unity engine (not rebuilt): Space.
namespace UnityEngine {
	public enum Space { World = 0, Self = 1 }
}
