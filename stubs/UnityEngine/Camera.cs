// Stand-in for the Unity engine (not rebuilt): Camera (renders nothing).
using System;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public float farClipPlane { get; set; } = 1000f;

		// The first enabled camera on an active object tagged "MainCamera", else null.
		public static Camera main { get {
			foreach (Camera c in FindObjectsOfType<Camera>())
				if (c.enabled && c.CompareTag("MainCamera")) return c;
			return null;
		} }

		// Perspective: the screen point at depth z in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z, w = h * Screen.width / Screen.height;
			var local = new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, p.z);
			return transform.rotation * local + transform.position;
		}
	}
}
