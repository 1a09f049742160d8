using UnityEngine;

/// <summary>
///  Este script simula uma derrapagem de roda fazendo emitir partículas que chegam no ponto de colisão
/// </summary>
public class WheelSkidding : MonoBehaviourPhysic2D 
{
	private const float MIN_VELOCITY_CONSIDERED = 0.01f; // Em metros por segundo ( m/s )
	
	public GameObject particlesGameObject;
	private ParticleEmitter particleEmitter;
	private ParticleRenderer particleRenderer;
	private ParticleAnimator particleAnimator;
	
	public float particlesEmissionMin;
	public float particlesEmissionMax;
	public float particlesVelocityMax = 6;			//  Em metros por segundo (m/s)
	public float particlesVelocityRandomFactor;
	public float particlesEffectAngle = 15;			//  Em graus
	public float particlesDownForce = 5;			//  Indo para baixo
	public float particlesSizeGrown;
	public float particlesMinSize = 0.1f;				// Em metros (m)
	public float particlesMaxSize = 0.3f;				// Em metros (m)
	
	public float skiddingCurrent = 0;					// Em metros por segundo ( m/s )
	public float skiddingMin = 0.5f;
	public float skiddingMax = 25;

	public AudioSource audioEffect;					//  O objeto que vai emitir o audio do atrito
	protected AudioClip defaultAudioClip;
	[Range(0,1)]
	public float audioVolumeMax;					//  Volume Maximo
	[Range(0,3)]
	public float audioPitchMin;						//  Tom Minimo
	[Range(0,3)]
	public float audioPitchMax;						//  Tom Maximo
	private float audioPitchVariable;
	
	private ChaserSimple particlesChaserBehavior;
	
	private GameObject currentObjectMaterial;
	
	private float WheelRadius;						//  Radio da roda
	private float wheelVelocity_meters;				//  Em metros por segundo ( m/s )
	private float wheelVelocity_center;				//  Em metros por segundo ( m/s )
	private float wheelVelocity_radians;			//  Em radianos por segundo ( rad/s )
	private bool flagClockWise;						//  Se vai girar para direita
	private float skiddingFactor;
	private float collisionAngle;
	
	private Vector2 collisionDirection = new Vector2(0,0);
	private Vector2 particlesDirectionClockWise = new Vector2(0,0);
	private Vector2 particlesDirectionCounterClockWise = new Vector2(0,0);
	private float particlesAngle;
	
	private float initialMinEmission;
	private float initialMaxEmission;
	
	private Vector3 particlesWorldVelocity = new Vector3(0,0,0);		// Em metros por segundo ( m/s )
	private Vector3 particlesRndVelocity = new Vector3(0,0,0);			// Em metros por segundo ( m/s )
	private float particlesVelocityCurrent;						// Em metros por segundo ( m/s )
	
	private Vector3 _animatorForce = new Vector3(0,0,0);

	private float currentParticlesIntensity = 1f;
	
	private float visualParticlesFactor = 1;
	
	protected override void Awake()
	{
		base.Awake();
		base.ValidateExistsBody2D();
	}
	
	void Start()
	{
		if(null == particlesGameObject)
		{
			throw new UnityException("A classe [WheelSkidding] precisa de um GameObject emissor de particulas para a derrapagem da roda");
		}

		particleEmitter = particlesGameObject.GetComponent<ParticleEmitter>();
		if(null == particleEmitter)
		{
			throw new UnityException("Na classe [WheelSkidding] o emissor de particulas especificado precisa ter um componente [ParticleEmitter]");
		}
		
		particleRenderer = particlesGameObject.GetComponent<ParticleRenderer>();
		if(null == particleRenderer )
		{
			throw new UnityException("Na classe [WheelSkidding] o emissor de particulas especificado precisa ter um componente [ParticleRenderer]");
		}
		
		particleAnimator = particlesGameObject.GetComponent<ParticleAnimator>();
		if(null == particleAnimator )
		{
			throw new UnityException("Na classe [WheelSkidding] o emissor de particulas especificado precisa ter um componente [ParticleAnimator]");
		}

		particlesChaserBehavior = particlesGameObject.GetComponent<ChaserSimple>();
		if(null == particlesChaserBehavior )
		{
			throw new UnityException("Na classe [WheelSkidding] o emissor de particulas especificado precisa ter um componente [ChaserSimple]");
		}
		
		//  Capturando o Circle Collider para saber o Raio da Roda
		CircleCollider2D circleCollider = base.gameObject.GetComponent<CircleCollider2D>();
		if(null == circleCollider)
		{
			// With no CircleCollider2D a radius of 1 is used, so the rim speed equals the angular
			// speed in rad/s.
			WheelRadius = 1;
		}
		else
		{
			//  Pegando o tamanho do R aio da roda considerando o Transform Scale
			WheelRadius = circleCollider.radius * transform.localScale.x;
		}
		
		if( null == audioEffect )
		{
			throw new UnityException("O script [WheelSkidding] deve ter o [audioEffect] configurado.");
		}
		
		// Pitch goes from audioPitchMin at skiddingFactor 0 to audioPitchMax at 1. For example,
		// min 1 and max 2 give 1.5 at 0.5.
		audioPitchVariable = audioPitchMax - audioPitchMin;
		
		// Kept so a material with no skidding audio falls back to the clip first set on the
		// AudioSource.
		defaultAudioClip = audioEffect.clip;
		
		initialMinEmission = particleEmitter.minEmission;
		initialMaxEmission = particleEmitter.maxEmission;
	}
	
	void OnCollisionEnter2D(Collision2D collision) 
	{
		if( null == particleRenderer)
		{
			return;
		}
		
		// The renderer material, intensity and clip are only swapped when the wheel touches a
		// different object. Objects with no MyParticleMaterial leave currentObjectMaterial
		// unchanged, so the later checks skip them.
		if(currentObjectMaterial != collision.gameObject)
		{
			MyParticleMaterial myMaterial = MyParticleMaterial.GetMaterialFor(collision.gameObject);
			if(null != myMaterial)
			{
				particleRenderer.material = myMaterial.particleMaterial;
				particleRenderer.materials[0] = myMaterial.particleMaterial;
				currentObjectMaterial = collision.gameObject;

				currentParticlesIntensity = myMaterial.particlesIntensity;

				audioEffect.clip = myMaterial.skiddingAudio != null ? myMaterial.skiddingAudio : defaultAudioClip;
			}
		}
		
		// Only the object whose material is loaded drives emission, so contact with an object with
		// no material has no effect.
		if(currentObjectMaterial == collision.gameObject)
		{
			//  A direcao tem que ser a oposta que esta da roda para o ponto de colisao
			collisionDirection.Set(
				collision.contacts[0].point.x - gameObject.transform.position.x, 
				collision.contacts[0].point.y - gameObject.transform.position.y
			); 
			
			//  O particlesChaserBehavior tem a funcao de aproximar o ponto de emissao em direcao ao local da colisao
			particlesChaserBehavior.chasingPosition.x = collisionDirection.x;
			particlesChaserBehavior.chasingPosition.y = collisionDirection.y;
			
			particleEmitter.emit = true;
		
			collisionAngle = MyMath.Angle( collisionDirection );
			
			// The spray direction is rotated 90 degrees from the wheel-to-contact direction, so it
			// runs along the ground.
			particlesAngle = collisionAngle - 90;						//  Do ponto de contato ate a roda
			
			// The two directions point opposite ways along the ground, each tilted by
			// particlesEffectAngle, so particles fly backwards from the direction the wheel spins.
			MyMath.ObtainDirectionFromAngle( ref particlesDirectionClockWise, particlesAngle - particlesEffectAngle );//  Rotacao da roda em Sentido Horario
			MyMath.ObtainDirectionFromAngle( ref particlesDirectionCounterClockWise, particlesAngle + 180 + particlesEffectAngle ); //  Rotacao da roda em Sentido Anti Horario
			
			_animatorForce = particleAnimator.force;
			// Abs keeps the force downward even if a negative value is set in the inspector.
			_animatorForce.y = -Mathf.Abs(particlesDownForce);
			particleAnimator.force = _animatorForce;
			particleAnimator.sizeGrow = particlesSizeGrown;
			particleEmitter.minSize = particlesMinSize;
			particleEmitter.maxSize = particlesMaxSize;
		}
	}
	
	void OnCollisionStay2D(Collision2D collision) 
	{
		if( null == particleRenderer)
		{
			return;
		}
		
		if(currentObjectMaterial == collision.gameObject)
		{
			//  Calculando a Velocidade Angular da Roda
			wheelVelocity_radians = body2D.angularVelocity * Mathf.Deg2Rad; // Em radianos por segundo ( rad/s )
			// Unity 2D angular velocity is positive counterclockwise, so zero or negative counts
			// as clockwise, and this picks which spray direction is used.
			flagClockWise = wheelVelocity_radians <= 0;
			
			//  Calculando a Velocidade da Roda em Anel, sua Velocidade no Centro e a diferenca dos dois
			wheelVelocity_meters = Mathf.Abs(wheelVelocity_radians * WheelRadius); // Em metros por segundo ( m/s )
			wheelVelocity_center = body2D.velocity.magnitude; // Em metros por segundo ( m/s )
			// Slip is the gap between the rim speed (angular speed times radius) and the speed of
			// the centre. Rolling without slipping gives about zero, e.g. 10 rad/s on a 0.5 m
			// wheel moving at 5 m/s.
			skiddingCurrent = Mathf.Abs(wheelVelocity_meters - wheelVelocity_center);
			
			if(skiddingCurrent > skiddingMax)
			{
				skiddingFactor = 1;
			}
			else
			{
				if( skiddingCurrent < skiddingMin )
				{
					skiddingFactor = 0;
				}
				else
				{
					// Linear map of slip onto 0..1, e.g. min 0.5 and max 25 with slip 12.75 gives
					// (12.75-0.5)/24.5 = 0.5. If skiddingMax equals skiddingMin, only a slip
					// exactly at that value reaches this division.
					skiddingFactor = (skiddingCurrent - skiddingMin) / (skiddingMax - skiddingMin);
				}
			}
			
			UpdateParticles();
			UpdateAudio();
		}
	}
	
	void OnCollisionExit2D(Collision2D collision) 
	{
		if( null == particleRenderer)
		{
			return;
		}
		
		if(currentObjectMaterial == collision.gameObject)
		{
			// Emission and audio stop only when the current material object is left. Leaving any
			// other object has no effect on them.
			particleEmitter.emit = false;
		
			audioEffect.Stop();
		}
	}
	
	void UpdateParticles()
	{
		if(null == particleRenderer)
		{
			return;
		}
		
		//  Atribuindo fator de emissão
		visualParticlesFactor = skiddingFactor * currentParticlesIntensity;

		particleEmitter.minEmission = particlesEmissionMin * visualParticlesFactor;
		particleEmitter.maxEmission = particlesEmissionMax * visualParticlesFactor;
		
		//  Atribuindo a velocidade das particulas
		particlesVelocityCurrent = particlesVelocityMax * skiddingFactor;
		
		if(flagClockWise)
		{
			particlesWorldVelocity.x = particlesVelocityCurrent * particlesDirectionClockWise.x;
			particlesWorldVelocity.y = particlesVelocityCurrent * particlesDirectionClockWise.y;
		}
		else
		{
			particlesWorldVelocity.x = particlesVelocityCurrent * particlesDirectionCounterClockWise.x;
			particlesWorldVelocity.y = particlesVelocityCurrent * particlesDirectionCounterClockWise.y;
		}
		
		particlesWorldVelocity.z = TelleVia.GameConfig.Effects.WheelSkidding.worldVelocityZ;
		
		particleEmitter.worldVelocity = particlesWorldVelocity;
		
		//  Atribuindo o fator de aleatoriedade para a velocidade das particulas
		particlesRndVelocity.x = particlesWorldVelocity.x * particlesVelocityRandomFactor;
		particlesRndVelocity.y = particlesWorldVelocity.y * particlesVelocityRandomFactor;
		particlesRndVelocity.z = TelleVia.GameConfig.Effects.WheelSkidding.rndVelocityZ;
		
		particleEmitter.rndVelocity = particlesRndVelocity;
	}
	
	void UpdateAudio()
	{
		// When skiddingFactor is 0 the audio is not stopped. It keeps its last volume until the
		// contact ends.
		if(skiddingFactor > 0)
		{
			audioEffect.volume = skiddingFactor * audioVolumeMax; //  O audio aumenta quando a derrapagem fica maior
			audioEffect.pitch = audioPitchMin + audioPitchVariable * skiddingFactor;
			//  Se nao estiver tocando o audio, comeca a tocar
			if(!audioEffect.isPlaying)
			{
				audioEffect.Play();
			}
		}
	}
}
