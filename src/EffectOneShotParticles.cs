using UnityEngine;

/// <summary>
/// Efeito de um disparo (IEffectOneShot): vai para a posicao pedida e solta as particulas do seu
/// emissor durante emitTime, como os fogos dos objetivos.
/// </summary>
public class EffectOneShotParticles : IEffectOneShot
{
	public ParticleEmitter particleEmitter;
	public float emitTime = 1.2f;

	private float stopTime = -1f;

	void Awake()
	{
		if(null == particleEmitter)
		{
			throw new UnityException("No [EffectOneShotParticles] falta o [particleEmitter]");
		}
		particleEmitter.emit = false;
	}

	public override void SetPosition(Vector3 newPosition)
	{
		this.transform.position = newPosition;
	}

	public override void Shoot()
	{
		particleEmitter.emit = true;
		stopTime = Time.realtimeSinceStartup + emitTime;
	}

	void Update()
	{
		if(stopTime >= 0f && Time.realtimeSinceStartup > stopTime)
		{
			particleEmitter.emit = false;
			stopTime = -1f;
		}
	}
}
