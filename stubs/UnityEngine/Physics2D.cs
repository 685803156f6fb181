// Stand-in for the Unity engine (UnityEngine): 2D colliders, bodies and queries. There is no
// solver: each frame the boxes are tested for overlap and OnTriggerEnter2D/Stay2D/Exit2D are
// sent as Unity sends them (a pair with a trigger and a Rigidbody2D on either side).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Vector2 center { get { return offset; } set { offset = value; } }
		/// <summary>
		/// A plain Collider2D has a zero-size box here, so it overlaps only at a point; Unity gives
		/// each collider type its own shape.
		/// </summary>
		internal virtual Vector2 HalfSize { get { return Vector2.zero; } }

		public Rigidbody2D attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		/// <summary>The world box: the local box through the transform's position and scale.</summary>
		internal void WorldBox(out Vector2 min, out Vector2 max)
		{
			Vector3 c = transform.TransformPoint(offset);
			Vector3 s = transform.lossyScale;
			Vector2 h = HalfSize;
			float rz = transform.eulerAngles.z;
			bool swap = Mathf.Abs(Mathf.Sin(rz * Mathf.Deg2Rad)) > 0.7f;
			float hx = Mathf.Abs(h.x * s.x), hy = Mathf.Abs(h.y * s.y);
			if (swap) { float t = hx; hx = hy; hy = t; }
			min = new Vector2(c.x - hx, c.y - hy);
			max = new Vector2(c.x + hx, c.y + hy);
		}

		public bool OverlapPoint(Vector2 p)
		{
			Vector2 min, max;
			WorldBox(out min, out max);
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}
		internal bool Active { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 HalfSize { get { return size / 2f; } }
	}

	/// <summary>A body moves by its velocity each frame; a force changes the velocity over one
	/// physics step. There is no gravity or collision response.</summary>
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		public Vector2 velocity;
		public void AddForce(Vector2 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
	}

	public struct Ray2D
	{
		public Vector2 origin, direction;
		public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

		/// <summary>The layer collision matrix of the project's settings: pairs that never meet.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignoredLayerPairs.Add(layer1 * 32 + layer2);
			ignoredLayerPairs.Add(layer2 * 32 + layer1);
		}
		internal static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		static IEnumerable<Collider2D> All()
		{
			return EngineLoop.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Active);
		}

		public static Collider2D[] OverlapPointAll(Vector2 p) { return All().Where(c => c.OverlapPoint(p)).ToArray(); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			foreach (Collider2D c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (!Hit(c, origin, direction, out t) || t > distance || t >= bestT) continue;
				bestT = t;
				best = new RaycastHit2D { collider = c, distance = t, point = origin + direction.normalized * t };
			}
			return best;
		}

		// Slab test of a ray against a collider's world box; a zero direction tests the point.
		static bool Hit(Collider2D c, Vector2 o, Vector2 d, out float t)
		{
			Vector2 min, max;
			c.WorldBox(out min, out max);
			t = 0;
			if (d == Vector2.zero) return c.OverlapPoint(o);
			d = d.normalized;
			float t0 = 0, t1 = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float oo = axis == 0 ? o.x : o.y, dd = axis == 0 ? d.x : d.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (Mathf.Abs(dd) < 1e-7f) { if (oo < lo || oo > hi) return false; continue; }
				float a = (lo - oo) / dd, b = (hi - oo) / dd;
				if (a > b) { float x = a; a = b; b = x; }
				t0 = Mathf.Max(t0, a); t1 = Mathf.Min(t1, b);
				if (t0 > t1) return false;
			}
			t = t0;
			return true;
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 amin, amax, bmin, bmax;
			a.WorldBox(out amin, out amax);
			b.WorldBox(out bmin, out bmax);
			const float eps = 1e-4f;
			return amin.x < bmax.x - eps && bmin.x < amax.x - eps && amin.y < bmax.y - eps && bmin.y < amax.y - eps;
		}

		internal static void Step()
		{
			foreach (Rigidbody2D body in EngineLoop.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()))
				if (!body.isKinematic && body.velocity != Vector2.zero) body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
			List<Collider2D> all = All().ToList();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					// Pairs with no trigger are skipped, so OnCollisionEnter2D and the other
					// collision messages are never sent, unlike Unity.
					if (!(a.isTrigger || b.isTrigger)) continue;
					if (ignoredLayerPairs.Contains(a.gameObject.layer * 32 + b.gameObject.layer)) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb) continue;
					if (Overlap(a, b)) now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			foreach (KeyValuePair<Collider2D, Collider2D> p in touching.ToArray())
				if (!now.Contains(p)) Pair(p, "OnTriggerExit2D");
			foreach (KeyValuePair<Collider2D, Collider2D> p in now)
				Pair(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			touching = now;
		}

		static void Pair(KeyValuePair<Collider2D, Collider2D> p, string message)
		{
			Send(p.Key, p.Value, message);
			Send(p.Value, p.Key, message);
		}

		static void Send(Collider2D self, Collider2D other, string message)
		{
			if (self.destroyed || self.gameObject == null || self.gameObject.destroyed || !self.gameObject.activeInHierarchy) return;
			// Unity also sends trigger messages to disabled MonoBehaviours; this stub skips any
			// script that is not active and enabled.
			foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
				if (mb.isActiveAndEnabled) EngineLoop.Invoke(mb, message, other);
		}
	}
}
