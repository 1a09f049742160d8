// Stand-in for the Unity engine (UnityEngine): Rigidbody2D and RigidbodyConstraints2D.
// The body holds its settings; nothing moves it. AddForce/AddTorque change the velocities as one
// fixed step would.
namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezeRotation = 4
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		/// <summary>Degrees per second, as the engine reports it.</summary>
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
			set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
		}

		/// <summary>The older name of freezeRotation.</summary>
		public bool fixedAngle
		{
			get { return freezeRotation; }
			set { freezeRotation = value; }
		}

		/// <summary>Δv = force · Time.fixedDeltaTime / mass; a kinematic body ignores forces.</summary>
		public void AddForce(Vector2 force)
		{
			if (isKinematic)
				return;
			float k = Time.fixedDeltaTime / mass;
			velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
		}

		/// <summary>Δω = torque · Time.fixedDeltaTime / mass, in degrees per second (the inertia is taken
		/// to be the mass); a kinematic body or a frozen rotation ignores it.</summary>
		public void AddTorque(float torque)
		{
			if (isKinematic || freezeRotation)
				return;
			angularVelocity += torque * Time.fixedDeltaTime / mass * Mathf.Rad2Deg;
		}
	}
}
