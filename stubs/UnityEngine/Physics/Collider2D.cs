// Stand-in for the Unity engine (UnityEngine): Collider2D, CircleCollider2D and PhysicsMaterial2D.
// Colliders hold their settings; their bounds (world, axis-aligned) answer the Physics2D queries.
namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
		public float bounciness { get; set; }
	}

	/// <summary>A plain Collider2D is a unit box (1 × 1 in the object's local space, at offset).</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }

		/// <summary>The Rigidbody2D on this object or the nearest parent that has one.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public virtual Bounds bounds
		{
			get { return Box(1f, 1f); }
		}

		/// <summary>World bounds of a local box of the given size centred on offset (corners through
		/// the transform, so position, rotation and scale of the parents count).</summary>
		internal Bounds Box(float width, float height)
		{
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			for (int i = 0; i < 4; i++) {
				float x = offset.x + ((i & 1) == 0 ? -width : width) * 0.5f;
				float y = offset.y + ((i & 2) == 0 ? -height : height) * 0.5f;
				Vector3 p = transform.TransformPoint(new Vector3(x, y, 0f));
				minX = System.Math.Min(minX, p.x); maxX = System.Math.Max(maxX, p.x);
				minY = System.Math.Min(minY, p.y); maxY = System.Math.Max(maxY, p.y);
			}
			return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, transform.position.z),
				new Vector3(maxX - minX, maxY - minY, 0f));
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		/// <summary>Square around the circle; the radius grows with the larger world scale axis.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
				Vector3 rx = transform.TransformPoint(new Vector3(offset.x + radius, offset.y, 0f));
				Vector3 ry = transform.TransformPoint(new Vector3(offset.x, offset.y + radius, 0f));
				float r = System.Math.Max(Vector3.Distance(c, rx), Vector3.Distance(c, ry));
				return new Bounds(c, new Vector3(2f * r, 2f * r, 0f));
			}
		}
	}
}
