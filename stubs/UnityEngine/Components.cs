// Stand-in for the Unity engine's built-in components and assets that the scripts use: 2D colliders
// and bodies with Physics2D.OverlapCircleAll as the only physics query, renderers, particles,
// animator, camera, audio listener, sprites and clips. Nothing is drawn or heard; contacts are the
// host's part.
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider2D : Behaviour {
		public Vector2 offset;
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D {
	}

	public class EdgeCollider2D : Collider2D {
	}

	public class BoxCollider : Behaviour {
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collision2D {
		public Transform transform;
	}

	public static class Physics2D {
		// Every enabled collider on an active object whose centre lies within radius of point, plus
		// its own radius for a circle.
		public static Collider2D[] OverlapCircleAll (Vector2 point, float radius) {
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject g in Host.objects) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					Collider2D coll = c as Collider2D;
					if (coll == null || !coll.enabled) continue;
					CircleCollider2D circle = coll as CircleCollider2D;
					Vector3 centre = g.transform.position + coll.offset;
					float dx = centre.x - point.x, dy = centre.y - point.y, reach = radius + (circle ? circle.radius : 0);
					if (dx * dx + dy * dy <= reach * reach) hits.Add(coll);
				}
			}
			return hits.ToArray();
		}
	}

	public class Renderer : Behaviour {
		public string sortingLayerName;
		public int sortingLayerID;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];

		public void SetPosition (int index, Vector3 position) {
			positions[index] = position;
		}
	}

	public class ParticleSystem : Component {
		public void Play () {
		}
	}

	public class Animator : Behaviour {
		public void Play (string stateName) {
		}
	}

	public class AudioListener : Behaviour {
	}

	public class Camera : Behaviour {
		// The object tagged MainCamera.
		public static Camera main {
			get {
				GameObject g = Host.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}
}
