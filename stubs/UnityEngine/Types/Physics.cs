// Stand-in for Unity's 3D physics queries (UnityEngine.Physics, Collider, BoxCollider, RaycastHit; engine not available here): rays and spheres tested against the axis-aligned boxes of the enabled colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal float distance;
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>Centre and half extents of the axis-aligned world box around the collider.</summary>
		internal abstract void WorldBox(out Vector3 center, out Vector3 half);

		internal Vector3 AbsScale { get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void WorldBox(out Vector3 c, out Vector3 half)
		{
			c = transform.TransformPoint(center);
			Vector3 s = AbsScale;
			half = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f;
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>The nearest collider the ray enters within maxDistance; as in Unity, one the ray starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			bool found = false;
			foreach (Collider col in Colliders(layerMask))
			{
				Vector3 c, h;
				col.WorldBox(out c, out h);
				float t;
				if (!Enter(origin, direction, c, h, out t) || t > maxDistance || found && t >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { collider = col, distance = t };
				found = true;
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
		{
			var result = new List<Collider>();
			foreach (Collider col in Colliders(layerMask))
			{
				Vector3 c, h;
				col.WorldBox(out c, out h);
				Vector3 d = new Vector3(Mathf.Max(Mathf.Abs(position.x - c.x) - h.x, 0f), Mathf.Max(Mathf.Abs(position.y - c.y) - h.y, 0f), Mathf.Max(Mathf.Abs(position.z - c.z) - h.z, 0f));
				if (d.sqrMagnitude <= radius * radius) result.Add(col);
			}
			return result.ToArray();
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		// Slab test: distance to where the ray enters the box from outside.
		static bool Enter(Vector3 o, Vector3 d, Vector3 c, Vector3 h, out float t)
		{
			t = 0f;
			if (Mathf.Abs(o.x - c.x) <= h.x && Mathf.Abs(o.y - c.y) <= h.y && Mathf.Abs(o.z - c.z) <= h.z) return false;
			float tMin = 0f, tMax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, cs = { c.x, c.y, c.z }, hs = { h.x, h.y, h.z };
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = os[axis], da = ds[axis], ca = cs[axis], ha = hs[axis];
				if (Mathf.Abs(da) < 1e-9f) { if (oa < ca - ha || oa > ca + ha) return false; continue; }
				float t1 = (ca - ha - oa) / da, t2 = (ca + ha - oa) / da;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				tMin = Mathf.Max(tMin, t1);
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}
	}
}
