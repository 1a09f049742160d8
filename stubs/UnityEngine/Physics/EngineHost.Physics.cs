// Stand-in for the Unity engine (UnityEngine): the host's side of 2D contacts. The stand-in simulates
// nothing, so the host reports when two colliders touch; these send the trigger and collision messages.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>OnTriggerEnter2D(b) to a's objects, OnTriggerEnter2D(a) to b's.</summary>
		public static void TriggerEnter(Collider2D a, Collider2D b) { PhysicsTrigger("OnTriggerEnter2D", a, b); }
		public static void TriggerStay(Collider2D a, Collider2D b) { PhysicsTrigger("OnTriggerStay2D", a, b); }
		public static void TriggerExit(Collider2D a, Collider2D b) { PhysicsTrigger("OnTriggerExit2D", a, b); }

		/// <summary>OnCollisionEnter2D to a's objects with a Collision2D about b (relativeVelocity, one
		/// contact at point), and to b's objects the mirror (relativeVelocity negated).</summary>
		public static void CollisionEnter(Collider2D a, Collider2D b, Vector2 relativeVelocity, Vector2 point)
		{
			PhysicsCollision("OnCollisionEnter2D", a, b, relativeVelocity, point);
		}

		public static void CollisionStay(Collider2D a, Collider2D b, Vector2 relativeVelocity, Vector2 point)
		{
			PhysicsCollision("OnCollisionStay2D", a, b, relativeVelocity, point);
		}

		public static void CollisionExit(Collider2D a, Collider2D b, Vector2 relativeVelocity, Vector2 point)
		{
			PhysicsCollision("OnCollisionExit2D", a, b, relativeVelocity, point);
		}

		static partial void PhysicsReset()
		{
			Physics2D.gravity = Physics2D.DefaultGravity;
		}

		static void PhysicsTrigger(string message, Collider2D a, Collider2D b)
		{
			PhysicsSend(a, message, b);
			PhysicsSend(b, message, a);
		}

		/// <summary>Each side's contact normal points from the point towards the centre of that side's
		/// collider bounds (a wheel resting on the ground gets an upward normal), the other side's is its
		/// opposite (zero when the point is that centre).</summary>
		static void PhysicsCollision(string message, Collider2D a, Collider2D b, Vector2 relativeVelocity, Vector2 point)
		{
			Vector2 n = ((Vector2)a.bounds.center - point).normalized;
			PhysicsSend(a, message, new Collision2D(b, relativeVelocity, new[] { new ContactPoint2D(point, n, b, a) }));
			PhysicsSend(b, message, new Collision2D(a, -relativeVelocity, new[] { new ContactPoint2D(point, -n, a, b) }));
		}

		/// <summary>To the collider's object, and to its Rigidbody2D's object when that is another one.</summary>
		static void PhysicsSend(Collider2D collider, string message, object arg)
		{
			Send(collider.gameObject, message, arg);
			Rigidbody2D body = collider.attachedRigidbody;
			if (body != null && body.gameObject != collider.gameObject)
				Send(body.gameObject, message, arg);
		}
	}
}
