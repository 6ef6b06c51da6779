// Stand-in for the Unity engine (not rebuilt): UnityEngine.Networking namespace (imported by DailyGiftManager; nothing in it is used).
namespace UnityEngine.Networking {
	static class NamespaceHolder { }
}
