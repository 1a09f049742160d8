// Stand-in for the Unity engine (UnityEngine): Collision2D and ContactPoint2D, the contact data the
// host hands to OnCollision*2D (see EngineHost.CollisionEnter).
namespace UnityEngine
{
	/// <summary>As the engine: collider is the other object's collider, otherCollider the collider of
	/// the object that gets the message; normal points from collider towards otherCollider.</summary>
	public struct ContactPoint2D
	{
		public Vector2 point { get; }
		public Vector2 normal { get; }
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }

		public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.collider = collider;
			this.otherCollider = otherCollider;
		}
	}

	public class Collision2D
	{
		/// <summary>The other object's collider.</summary>
		public Collider2D collider { get; }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get; }

		/// <summary>As the engine: the other collider's Rigidbody2D object if it has one, else the
		/// collider's own object.</summary>
		public GameObject gameObject
		{
			get
			{
				Rigidbody2D body = collider.attachedRigidbody;
				return body != null ? body.gameObject : collider.gameObject;
			}
		}

		public Collision2D(Collider2D collider, Vector2 relativeVelocity, ContactPoint2D[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}
	}
}
