// Stand-in for the Unity engine (not rebuilt): immediate-mode GUI, GUILayout, GUIStyle, TextAnchor, Gizmos (draw nothing; labels and buttons drawn and a clicked button are kept).
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		// The labels and button captions the last frame's OnGUI drew (the screen, since nothing renders).
		public static readonly List<string> Labels = new List<string>();
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
	}

	public static class GUILayout {
		// The button the player clicks during the next frame's OnGUI (set by a test or the host).
		public static string Click { get; set; }
		public static bool Button(string text, params GUILayoutOption[] options) { GUI.Labels.Add(text); return text == Click; }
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
