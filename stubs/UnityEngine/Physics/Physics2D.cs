// Stand-in for the Unity engine (UnityEngine): Physics2D (gravity setting and ray query) and RaycastHit2D.
// The ray query answers from the enabled colliders' bounds; nothing is simulated.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; }
		public Vector2 point { get; }
		public float distance { get; }

		public RaycastHit2D(Collider2D collider, Vector2 point, float distance)
		{
			this.collider = collider;
			this.point = point;
			this.distance = distance;
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		internal static readonly Vector2 DefaultGravity = new Vector2(0f, -9.81f);

		public static Vector2 gravity { get; set; } = DefaultGravity;

		/// <summary>The nearest collider (triggers too) whose bounds the endless ray passes through; a
		/// collider holding the origin is hit at distance 0, so a zero direction is a point test.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Vector2 d = direction.normalized;
			Collider2D best = null;
			float bestT = float.PositiveInfinity;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if (!c.enabled)
					continue;
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				float t0 = 0f, t1 = float.PositiveInfinity;
				if (Physics.Slab(origin.x, d.x, min.x, max.x, ref t0, ref t1)
					&& Physics.Slab(origin.y, d.y, min.y, max.y, ref t0, ref t1) && t0 < bestT) {
					best = c;
					bestT = t0;
				}
			}
			if (best == null)
				return new RaycastHit2D();
			return new RaycastHit2D(best, origin + d * bestT, bestT);
		}
	}
}
