// Stand-in for the Unity engine (not rebuilt): UnityEngine.SceneManagement namespace (imported by the tutorial scripts; nothing in it is used).
namespace UnityEngine.SceneManagement {
	static class NamespaceHolder { }
}
