// Stand-in for the Unity engine (UnityEngine), written for this project: 2D physics (box
// colliders, rigidbodies with gravity, drag, forces and torque, contacts raising
// OnTriggerEnter2D / OnCollisionEnter2D once per contact, point and line queries) and the 3D
// camera-ray raycast against box colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		/// <summary>
		/// The box ignores the transform's rotation, so a rotated collider stays an axis-aligned
		/// box here for OverlapPoint, contacts and every query; Unity turns the box shape with the
		/// transform.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
				return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public Vector2 centerOfMass;
		[NonSerialized] Vector2 force;
		[NonSerialized] float torque;

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}

		public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
		{
			// An angular impulse is divided by mass here, and so is the force-mode torque in
			// Integrate; Unity divides torque by the body's rotational inertia.
			if (mode == ForceMode2D.Impulse) angularVelocity += t / mass * Mathf.Rad2Deg;
			else torque += t;
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) { force = Vector2.zero; torque = 0; return; }
			velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
			velocity *= 1f / (1f + drag * dt);
			angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
			angularVelocity *= 1f / (1f + angularDrag * dt);
			force = Vector2.zero;
			torque = 0;
			transform.position += (Vector3)(velocity * dt);
			Vector3 e = transform.eulerAngles;
			transform.eulerAngles = new Vector3(e.x, e.y, e.z + angularVelocity * dt);
		}
	}

	/// <summary>
	/// Only the other collider is carried; Unity's Collision2D also gives contact points and
	/// relative velocity.
	/// </summary>
	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() => contacts.Clear();

		static List<Collider2D> Colliders(int mask = AllLayers) => Object.FindObjectsOfType<Collider2D>()
			.Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0).ToList();

		static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

		/// <summary>One fixed step: moves the bodies, raises the messages of contacts that have
		/// just begun, then pushes dynamic bodies out of solid colliders.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Integrate(dt);
			List<Collider2D> all = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var begun = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
					if (a.gameObject == b.gameObject || (ra != null && ra == rbb) || (ra == null && rbb == null)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(ra) && !Dynamic(rbb)) continue;
					if (!Overlap(a.bounds, b.bounds)) continue;
					now.Add((a, b));
					if (!contacts.Contains((a, b))) begun.Add((a, b));
				}
			contacts = now;
			// Only the Enter messages are raised; Unity also sends the Stay and Exit messages of
			// triggers and collisions.
			foreach (var (a, b) in begun)
			{
				if (!a || !b || !a.enabled || !b.enabled) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a, "OnTriggerEnter2D", b);
					Tell(b, "OnTriggerEnter2D", a);
				}
				else
				{
					Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
					Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
			foreach (var (a, b) in now)
			{
				if (a.isTrigger || b.isTrigger || !a || !b) continue;
				// Two dynamic bodies that overlap are never separated here, unlike Unity, which
				// also resolves contacts between dynamic bodies.
				if (Dynamic(a.attachedRigidbody) && !Dynamic(b.attachedRigidbody)) PushOut(a, b);
				else if (Dynamic(b.attachedRigidbody) && !Dynamic(a.attachedRigidbody)) PushOut(b, a);
			}
		}

		static void Tell(Collider2D c, string message, object arg)
		{
			if (!c.gameObject.activeInHierarchy) return;
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static void PushOut(Collider2D moving, Collider2D solid)
		{
			Bounds m = moving.bounds, s = solid.bounds;
			float left = m.max.x - s.min.x, right = s.max.x - m.min.x, down = m.max.y - s.min.y, up = s.max.y - m.min.y;
			float min = Math.Min(Math.Min(left, right), Math.Min(down, up));
			Rigidbody2D rb = moving.attachedRigidbody;
			Vector3 shift;
			if (min == up) { shift = new Vector3(0, up, 0); if (rb.velocity.y < 0) rb.velocity.y = 0; }
			else if (min == down) { shift = new Vector3(0, -down, 0); if (rb.velocity.y > 0) rb.velocity.y = 0; }
			else if (min == left) { shift = new Vector3(-left, 0, 0); if (rb.velocity.x > 0) rb.velocity.x = 0; }
			else { shift = new Vector3(right, 0, 0); if (rb.velocity.x < 0) rb.velocity.x = 0; }
			rb.transform.position += shift;
		}

		/// <summary>A zero direction makes this a test of the point itself.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			if (direction == Vector2.zero)
			{
				Collider2D top = Colliders(layerMask).Where(c => c.OverlapPoint(origin))
					.OrderBy(c => c.transform.position.z).ThenBy(c => c.bounds.size.x * c.bounds.size.y).FirstOrDefault();
				return new RaycastHit2D { collider = top, point = origin };
			}
			return Linecast(origin, origin + direction.normalized * Math.Min(distance, 1e6f), layerMask);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			Vector2 d = end - start;
			foreach (Collider2D c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float t0 = 0, t1 = 1;
				if (!Slab(start.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(start.y, d.y, b.min.y, b.max.y, ref t0, ref t1)) continue;
				if (t0 < bestT)
				{
					bestT = t0;
					best = new RaycastHit2D { collider = c, point = start + d * t0, distance = d.magnitude * t0 };
				}
			}
			return best;
		}

		internal static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			if (a > b) { float x = a; a = b; b = x; }
			t0 = Math.Max(t0, a);
			t1 = Math.Min(t1, b);
			return t0 <= t1;
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale(size, s);
				return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			Vector3 o = ray.origin, d = ray.direction * Math.Min(maxDistance, 1e6f);
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float t0 = 0, t1 = 1;
				if (!Physics2D.Slab(o.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Physics2D.Slab(o.y, d.y, b.min.y, b.max.y, ref t0, ref t1)
					|| !Physics2D.Slab(o.z, d.z, b.min.z, b.max.z, ref t0, ref t1)) continue;
				if (t0 < best)
				{
					best = t0;
					hit = new RaycastHit { collider = c, point = o + d * t0, distance = d.magnitude * t0 };
				}
			}
			return hit.collider != null;
		}
	}
}
