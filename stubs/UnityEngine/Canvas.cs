// Stand-in for the Unity engine (not rebuilt): Canvas, CanvasGroup (data only).
namespace UnityEngine {
	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
