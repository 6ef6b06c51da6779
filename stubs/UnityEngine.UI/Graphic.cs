// Stand-in for the Unity engine (not rebuilt): UI Graphic, Text, Image (nothing draws).
namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;
		// The engine tweens the canvas renderer's tint, not `color`: nothing to do here.
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Image : Graphic {
		public float fillAmount { get; set; } = 1f;
		public Sprite sprite { get; set; }
	}
}
