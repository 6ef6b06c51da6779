// Stand-in for the Unity engine (not rebuilt): Rigidbody, Collider, BoxCollider, Collision, ContactPoint (no physics: tests deliver the messages).
using System;

namespace UnityEngine {
	public class Rigidbody : Component {
		public float mass { get; set; } = 1f;
		public Vector3 velocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeAll = 126 }

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	// What OnCollisionEnter receives; without contacts given, one at the other collider's position.
	public class Collision {
		public Collision(Collider other, params ContactPoint[] contacts) {
			collider = other;
			this.contacts = contacts != null && contacts.Length > 0 ? contacts
				: new[] { new ContactPoint { otherCollider = other, point = other.transform.position } };
		}
		public Collider collider { get; }
		public ContactPoint[] contacts { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct ContactPoint {
		public Vector3 point, normal;
		public Collider otherCollider;
	}
}
