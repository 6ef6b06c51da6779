// Stand-in for the Unity engine (not rebuilt): immediate-mode GUI, GUILayout, GUIStyle, TextAnchor, Gizmos (draw nothing).
namespace UnityEngine {
	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class GUILayout {
		public static bool Button(string text, params GUILayoutOption[] options) => false;
	}

	public sealed class GUILayoutOption { }

	public class GUIStyle {
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class GUIStyleState {
		public Color textColor { get; set; }
	}

	public enum TextAnchor { MiddleCenter = 4 }

	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
