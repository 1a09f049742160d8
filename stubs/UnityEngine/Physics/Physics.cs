// Stand-in for the Unity engine (UnityEngine): 3D Collider, Rigidbody, Physics.Raycast and RaycastHit.
// The ray query answers from the enabled colliders' bounds (ray-box slab test); nothing is simulated.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>The host's setting (the engine takes it from the collider's shape): the size of a
		/// box centred on the transform, in the object's local space.</summary>
		public Vector3 size = Vector3.one;

		/// <summary>World, axis-aligned bounds of the box (its corners go through the transform).</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				for (int i = 0; i < 8; i++) {
					Vector3 p = transform.TransformPoint(new Vector3(
						((i & 1) == 0 ? -size.x : size.x) * 0.5f,
						((i & 2) == 0 ? -size.y : size.y) * 0.5f,
						((i & 4) == 0 ? -size.z : size.z) * 0.5f));
					min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
					max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; }
		public Vector3 point { get; }
		public float distance { get; }

		public RaycastHit(Collider collider, Vector3 point, float distance)
		{
			this.collider = collider;
			this.point = point;
			this.distance = distance;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>The nearest enabled collider whose bounds the ray meets within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			Vector3 o = ray.origin, d = ray.direction.normalized;
			Collider best = null;
			float bestT = float.PositiveInfinity;
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (!c.enabled)
					continue;
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				float t0 = 0f, t1 = distance;
				if (Slab(o.x, d.x, min.x, max.x, ref t0, ref t1) && Slab(o.y, d.y, min.y, max.y, ref t0, ref t1)
					&& Slab(o.z, d.z, min.z, max.z, ref t0, ref t1) && t0 < bestT) {
					best = c;
					bestT = t0;
				}
			}
			hitInfo = best == null ? new RaycastHit() : new RaycastHit(best, o + d * bestT, bestT);
			return best != null;
		}

		/// <summary>One axis of the ray-box slab test: narrows [t0, t1] to where the ray is between min and
		/// max on this axis; false when that leaves nothing.</summary>
		internal static bool Slab(float origin, float dir, float min, float max, ref float t0, ref float t1)
		{
			if (dir == 0f)
				return origin >= min && origin <= max;
			float a = (min - origin) / dir, b = (max - origin) / dir;
			if (a > b) {
				float t = a; a = b; b = t;
			}
			t0 = System.Math.Max(t0, a);
			t1 = System.Math.Min(t1, b);
			return t0 <= t1;
		}
	}
}
