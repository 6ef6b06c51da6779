// Stand-in for the Unity engine (not rebuilt): Renderer, MeshRenderer, Material, Mesh, MeshFilter, Sprite, Texture, Texture2D (nothing renders).
namespace UnityEngine {
	public class Renderer : Component {
		Material mat;
		int matOwner;
		// Set by a test; OnBecameVisible is delivered with Engine.Send.
		public bool isVisible { get; set; }
		// This renderer's own instance: an instantiated copy makes its own on first read.
		public Material material {
			get {
				if (mat == null || matOwner != GetInstanceID()) { mat = mat == null ? new Material() : new Material { name = mat.name, color = mat.color, mainTextureOffset = mat.mainTextureOffset }; matOwner = GetInstanceID(); }
				return mat;
			}
			set { mat = value; matOwner = GetInstanceID(); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object {
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
		public void SetFloat(string name, float value) { }
		public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; }
	}

	public class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int vertexCount => vertices.Length;
	}

	public class MeshFilter : Component {
		Mesh mesh;
		public Mesh sharedMesh { get => mesh ??= new Mesh(); set => mesh = value; }
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
}
