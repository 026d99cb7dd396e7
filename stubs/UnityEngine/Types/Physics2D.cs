// Stand-in for Unity's 2D physics (UnityEngine.Physics2D, Collider2D, CircleCollider2D, Rigidbody2D, Collision2D, RaycastHit2D; engine not available here): bodies move by velocity, overlaps raise the trigger and collision messages, and the queries test the colliders' circles.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		/// <summary>The Rigidbody2D on this object or its nearest parent, as Unity attaches it.</summary>
		internal Rigidbody2D body { get { return GetComponentInParent<Rigidbody2D>(); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		/// <summary>The radius scaled by the larger of the transform's x and y scales.</summary>
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
	}

	public class Rigidbody2D : Component
	{
		internal Vector2 force;
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }

		/// <summary>A force (mass 1) applied over the next physics step.</summary>
		public void AddForce(Vector2 force) { this.force += force; }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D other) { collider = other; }

		/// <summary>The other collider.</summary>
		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		internal float distance;
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		static Physics2D() { Runtime.Resetting += () => { ignored.Clear(); touching = new Dictionary<Pair, bool>(); }; }

		const int DefaultRaycastLayers = ~(1 << 2);

		// Unordered pair of colliders, compared by reference.
		struct Pair : System.IEquatable<Pair>
		{
			public readonly Collider2D a, b;
			public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override bool Equals(object o) { return o is Pair p && Equals(p); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		// A collider's circle as it stands in this step.
		class Shape
		{
			public Collider2D c;
			public Rigidbody2D body;
			public Vector2 center;
			public float radius;
		}

		static readonly Dictionary<Collider2D, HashSet<Collider2D>> ignored = new Dictionary<Collider2D, HashSet<Collider2D>>(ReferenceEqualityComparer.Instance);
		static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>(); // value: is a trigger pair
		static bool? stayReceivers;

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null) throw new System.ArgumentNullException(collider1 == null ? "collider1" : "collider2");
			foreach (var (x, y) in new[] { (collider1, collider2), (collider2, collider1) })
			{
				HashSet<Collider2D> set;
				if (!ignored.TryGetValue(x, out set)) ignored[x] = set = new HashSet<Collider2D>(ReferenceEqualityComparer.Instance);
				if (ignore) set.Add(y); else set.Remove(y);
			}
			if (ignore) touching.Remove(new Pair(collider1, collider2));
		}

		static bool Ignored(Collider2D a, Collider2D b)
		{
			HashSet<Collider2D> set;
			return ignored.TryGetValue(a, out set) && set.Contains(b);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			var probe = new Shape { center = point, radius = radius };
			return Shapes(layerMask).Where(s => Overlap(probe, s)).Select(s => s.c).ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			var probe = new Shape { center = point };
			return Shapes(layerMask).Where(s => Overlap(probe, s)).Select(s => s.c).FirstOrDefault();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			if (dir == Vector2.zero) return hits.ToArray();
			foreach (Shape s in Shapes(layerMask))
			{
				float t;
				if (!Ray(origin, dir, s, out t) || t > distance) continue;
				hits.Add(new RaycastHit2D { collider = s.c, point = origin + dir * t, distance = t });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>One physics step (engine-core calls it after each FixedUpdate): bodies move, then the trigger and collision messages of the pairs that start, stay or stop touching.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Object.FindObjectsOfType(typeof(Rigidbody2D)).Cast<Rigidbody2D>())
			{
				if (!rb.isKinematic && rb.force != Vector2.zero) rb.velocity += rb.force * dt;
				rb.force = Vector2.zero;
				if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
			}

			List<Shape> shapes = Shapes(~0).ToList();
			var live = new HashSet<Collider2D>(shapes.Select(s => s.c), ReferenceEqualityComparer.Instance);
			foreach (Collider2D gone in ignored.Keys.Where(k => !live.Contains(k)).ToList())
			{
				foreach (Collider2D other in ignored[gone]) { HashSet<Collider2D> set; if (ignored.TryGetValue(other, out set)) set.Remove(gone); }
				ignored.Remove(gone);
			}

			// Sweep along x over the circles' extents.
			shapes.Sort((p, q) => (p.center.x - p.radius).CompareTo(q.center.x - q.radius));
			var now = new Dictionary<Pair, bool>();
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape a = shapes[i];
				float maxX = a.center.x + a.radius;
				for (int j = i + 1; j < shapes.Count && shapes[j].center.x - shapes[j].radius <= maxX; j++)
				{
					Shape b = shapes[j];
					if (a.body == null && b.body == null || a.body != null && ReferenceEquals(a.body, b.body) || ReferenceEquals(a.c.gameObject, b.c.gameObject)) continue;
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					if (!trigger && !(a.body != null && !a.body.isKinematic) && !(b.body != null && !b.body.isKinematic)) continue;
					if (Ignored(a.c, b.c) || !Overlap(a, b)) continue;
					now[new Pair(a.c, b.c)] = trigger;
				}
			}

			var previous = touching;
			touching = now;
			foreach (var kv in now)
			{
				bool was = previous.ContainsKey(kv.Key);
				if (!was) Send(kv.Key, kv.Value, "Enter");
				else if (StayReceivers) Send(kv.Key, kv.Value, "Stay");
			}
			foreach (var kv in previous)
				if (!now.ContainsKey(kv.Key)) Send(kv.Key, kv.Value, "Exit");
		}

		static void Send(Pair p, bool trigger, string phase)
		{
			foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
			{
				if (self == null || other == null || !self.gameObject.activeInHierarchy) continue;
				object arg = trigger ? (object)other : new Collision2D(other);
				string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
				self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
				Rigidbody2D body = self.body;
				if (body != null && self != null && !ReferenceEquals(body.gameObject, self.gameObject) && body.gameObject.activeInHierarchy)
					body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Stay messages cost a SendMessage per touching pair and step, so they go out only if some script has a receiver.
		static bool StayReceivers
		{
			get
			{
				if (stayReceivers == null)
					stayReceivers = System.AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new System.Type[0]; } })
						.Where(t => typeof(MonoBehaviour).IsAssignableFrom(t))
						.Any(t => t.GetMethod("OnTriggerStay2D", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null
							|| t.GetMethod("OnCollisionStay2D", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null);
				return stayReceivers.Value;
			}
		}

		// Enabled colliders on active objects in the scene, on a layer of the mask (every 2D collider here is a circle).
		static IEnumerable<Shape> Shapes(int layerMask)
		{
			foreach (CircleCollider2D c in Object.FindObjectsOfType(typeof(CircleCollider2D)).Cast<CircleCollider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				yield return new Shape { c = c, body = c.body, center = c.transform.position, radius = c.WorldRadius };
			}
		}

		static bool Overlap(Shape a, Shape b)
		{
			return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
		}

		// Distance along a unit direction to the circle's edge; a ray starting inside hits at once.
		static bool Ray(Vector2 o, Vector2 d, Shape s, out float t)
		{
			t = 0f;
			Vector2 m = o - s.center;
			float c = m.sqrMagnitude - s.radius * s.radius;
			if (c <= 0f) return true;
			float bq = Vector2.Dot(m, d), disc = bq * bq - c;
			if (bq > 0f || disc < 0f) return false;
			t = -bq - Mathf.Sqrt(disc);
			return true;
		}
	}
}
