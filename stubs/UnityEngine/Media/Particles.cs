// Stand-in for the Unity engine (UnityEngine): the legacy particle classes (ParticleEmitter,
// EllipsoidParticleEmitter, ParticleAnimator, ParticleRenderer). They hold their settings; no particle
// is made.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
	}

	public class EllipsoidParticleEmitter : ParticleEmitter
	{
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
		public Vector3 force { get; set; }
		public float sizeGrow { get; set; }
	}

	public class ParticleRenderer : Renderer
	{
		public float velocityScale { get; set; }
	}
}
