// Stand-in for the Unity engine (UnityEngine): the 2D joints and their motor/limit structs.
// Joints only hold their settings; nothing is simulated.
namespace UnityEngine
{
	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public struct JointMotor2D
	{
		public float motorSpeed { get; set; }
		public float maxMotorTorque { get; set; }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
		public bool enableCollision { get; set; }
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public JointMotor2D motor { get; set; }
		public bool useMotor { get; set; }
		public JointAngleLimits2D limits { get; set; }
		public bool useLimits { get; set; }
	}

	public class DistanceJoint2D : AnchoredJoint2D
	{
		public float distance { get; set; } = 1f;
		public bool maxDistanceOnly { get; set; }
		public bool autoConfigureDistance { get; set; } = true;
	}

	/// <summary>
	/// Empty here; the engine's SliderJoint2D and SpringJoint2D carry their own motor, limit and
	/// spring settings.
	/// </summary>
	public class SliderJoint2D : AnchoredJoint2D
	{
	}

	public class SpringJoint2D : AnchoredJoint2D
	{
	}
}
