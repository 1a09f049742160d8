using UnityEngine;

/// <summary>
/// Exhaust pipe: the motor moves its smoke and turbo effects to emitterPosition.
/// </summary>
public class Escape : CarPart
{
	[Tooltip("Ponto do chassi (local) onde o escape e encaixado")]
	public Vector2 chassiPlugPoint;

	[Tooltip("Posicao do emissor de fumaca; destruido pelo motor depois de usado")]
	public GameObject emitterPosition;

	[Tooltip("Direcao local da fumaca")]
	public Vector3 emitterLocalDirection;

	[Tooltip("Angulo (graus) do efeito de turbo")]
	public float turboEffectAngle;
}
