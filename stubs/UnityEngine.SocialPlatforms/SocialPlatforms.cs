// Stand-in for the Unity engine (not rebuilt): UnityEngine.SocialPlatforms namespace (imported by ShopEndManager; nothing in it is used).
namespace UnityEngine.SocialPlatforms {
	static class NamespaceHolder { }
}
