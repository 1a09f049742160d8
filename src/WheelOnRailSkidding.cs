/*
 * Drives spark particles and a skid sound from this object's own body while it touches rail
 * terrain, meaning an object found by RailSkiddingMaterial.GetMaterialFor. On entering contact it
 * records the first contact normal and derives its perpendicular, an angle offset and a spark
 * position pushed into the emitter's ChaserSimple. Each stay frame compares rim speed with centre
 * speed to get a 0-1 skidding factor and a direction; UpdateParticles then interpolates and
 * rotates emitter settings, and UpdateAudio sets volume and pitch. Leaving that terrain stops
 * emission and sound.
 */
using UnityEngine;

/// <remarks>
/// Atualmente o aplicativo esta deixando muito similar a parecer com uma derrapagem de carro
/// mesmo estando na vertical!
/// 
/// Para que oficialmente trate-se como uma derrapagem "em rail" temos que fazer as particulas
/// subirem com a força como se fossem derrapar, justamente porque os trens e rodas do jogo
/// são modificados em sua origem para evitar que se movimentem fora dos trilhos no eixo _body2D.velocity.x
/// 
/// Outra dica para deixar mais similar a trens se tocando nos trilhos (em cima ou embaixo) é usar o Filled=false das particulas
/// </remarks>
public class WheelOnRailSkidding : MonoBehaviourPhysic2D
{
    private const float MIN_VELOCITY_CONSIDERED = 0.01f;

    [Tooltip("Setar aqui o GameObjet emissor de particulas")]
    public GameObject particlesGameObject;
    ParticleEmitter _particleEmitter;
    EllipsoidParticleEmitter _ellipsoidParticleEmitter;
    ParticleRenderer _particleRenderer;
    ParticleAnimator _particleAnimator;

    /// <summary>
    /// Slip speed, the gap between rim speed and centre speed; public so it shows in the inspector.
    /// </summary>
    public float skiddingCurrent;
    [Range(0, 1)]
    public float skiddingFactor;
    public float skiddingDirection;

    public AudioSource audioEffect;
    protected AudioClip defaultAudioClip;
    [Range(0,1)]
    public float audioVolumeMax;
    [Range(0, 3)]
    public float audioPitchMin;
    [Range(0, 3)]
    public float audioPitchMax;
    /// <summary>
    /// Pitch span set once in Validations: pitchMin 0.8 and pitchMax 1.6 give 0.8, so factor 0.5
    /// yields pitch 1.2 in UpdateAudio.
    /// </summary>
    float audioPitchVariable;

    [Tooltip("O raio da roda interna\nA roda que visualmente encosta nos trilhos\nAs faiscas serao reposicionadas de acordo")]
    public float raioDaRodaInterna;

    float addAngle_To_ClockWise;
    float addAngle_To_CounterClockWise;

    ChaserSimple particlesChaserBehavior;

    /// <summary>
    /// Set only on enter with an object carrying RailSkiddingMaterial and never cleared, so it
    /// holds the last rail touched; stay and exit ignore every other object.
    /// </summary>
    GameObject currentTerrainObject;

    float WheelRadius;

    float wheelVelocity_meters;
    float wheelVelocity_center;
    float wheelVelocity_radians;
    /// <summary>
    /// Taken from the first contact of the entering collision and not refreshed during stay frames.
    /// </summary>
    public Vector2 collisionToCenterDirection;
    public Vector2 collisionPerpendicularDirection;
    public float deltaAngle;

    Vector3 tempVelocity;
    Vector3 tempRndVelocity;

    Vector2 tempVelocity2D;
    Vector2 tempRndVelocity2D;
    /// <summary>
    /// Both angles come from Vector2.Angle and are unsigned, so (1, 1) and (1, -1) each give 45.
    /// </summary>
    public float originalVelocityAngle;
    public float originalRndVelocityAngle;
    float velocityVectorAngleAjust;

    [Tooltip("Valores que serao atribuidos ao ParticleEmiter\nQuando estiver em derrapagem minima")]
    public ParticlesValues minValues = new ParticlesValues();

    [Tooltip("Valores que serao atribuidos ao ParticleEmiter\nQuando estiver em derrapagem MAXIMA")]
    public ParticlesValues maxValues = new ParticlesValues();

    /// <summary>
    /// Compared with the linear speed of this body, not its spin.
    /// </summary>
    public float minVelocity = 0.5f;

    public float skiddingMin = 0.5f;
    public float skiddingMax = 25f;

    [Tooltip("Quando a roda estiver indo para trás\ne as particulas para frente\neste angulo sera aplicado ao emissor de particulas\npara deixa-las acima do chao")]
    public float onInvertDirectionAddAngle = 20f;

    Vector2 _newChasingPositionParticles = new Vector2(0, 0);

    protected override void Awake()
    {
        base.Awake();

        ValidateExistsBody2D();

        Validations();        
    }

    void Validations()
    {
        if (particlesGameObject == null)
        {
            throw new UnityException("A classe [WheelOnRailSkidding] precisa de um GameObject emissor de particulas para a derrapagem da roda");
        }

        _particleEmitter = particlesGameObject.GetComponent<ParticleEmitter>();

        if (_particleEmitter == null)
        {
            throw new UnityException("Na classe [WheelOnRailSkidding] o emissor de particulas especificado precisa ter um componente [ParticleEmitter]");
        }

        _ellipsoidParticleEmitter = particlesGameObject.GetComponent<EllipsoidParticleEmitter>();

        if (_ellipsoidParticleEmitter == null)
        {
            throw new UnityException("Na classe [WheelOnRailSkidding] o emissor de particulas especificado precisa ter um componente [EllipsoidParticleEmitter]");
        }

        _particleEmitter.emit = false;

        _particleRenderer = particlesGameObject.GetComponent<ParticleRenderer>();

        if (_particleRenderer == null)
        {
            throw new UnityException("Na classe [WheelOnRailSkidding] o emissor de particulas especificado precisa ter um componente [ParticleRenderer]");
        }

        _particleAnimator = particlesGameObject.GetComponent<ParticleAnimator>();

        if (_particleAnimator == null)
        {
            throw new UnityException("Na classe [WheelOnRailSkidding] o emissor de particulas especificado precisa ter um componente [ParticleAnimator]");
        }

        particlesChaserBehavior = particlesGameObject.GetComponent<ChaserSimple>();

        if (particlesChaserBehavior == null)
        {
            throw new UnityException("Na classe [WheelOnRailSkidding] o emissor de particulas especificado precisa ter um componente [ChaserSimple]");
        }

        // Without a circle collider the radius falls back to 1, so rim speed equals the spin in
        // radians per second.
        CircleCollider2D cicleCol = gameObject.GetComponent<CircleCollider2D>();
        if (cicleCol == null)
        {
            WheelRadius = 1;
        }
        else
        {
            WheelRadius = cicleCol.radius * transform.localScale.x;
        }

        if (audioEffect == null)
        {
            throw new UnityException("O script [WheelOnRailSkidding] deve ter o [audioEffect] configurado.");
        }
        // Computed once here; later inspector changes to audioPitchMax are not picked up, while
        // audioPitchMin is still read live.
        this.audioPitchVariable = this.audioPitchMax - this.audioPitchMin;

        this.defaultAudioClip = audioEffect.clip;
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only tries to adopt a new terrain when the object differs; objects without
        // RailSkiddingMaterial leave the current terrain as it was and fail the next check.
        if (currentTerrainObject != collision.gameObject)
        {
            RailSkiddingMaterial materialForBraking = RailSkiddingMaterial.GetMaterialFor(collision.gameObject);
            if (null != materialForBraking)
            {
                currentTerrainObject = collision.gameObject;
            }
        }

        if (currentTerrainObject == collision.gameObject)
        {
            collisionToCenterDirection = collision.contacts[0].normal;
            MyMath.PerpendDirection(ref collisionPerpendicularDirection, ref collisionToCenterDirection);

            // Offset is zero when MyMath.Angle of the normal is 90; UpdateParticles subtracts it
            // to turn the configured velocities with the surface.
            deltaAngle = 90f - MyMath.Angle(collisionToCenterDirection); // PI / 2 radianos = 90 graus
            
            // Places the sparks opposite the normal at the inner wheel's radius: normal (0, 1)
            // with radius 0.4 gives (0, -0.4).
            _newChasingPositionParticles = collisionToCenterDirection * raioDaRodaInterna * -1f;
            
            particlesChaserBehavior.chasingPosition.x = _newChasingPositionParticles.x;
            particlesChaserBehavior.chasingPosition.y = _newChasingPositionParticles.y;
        }
    }
    
    void OnCollisionStay2D(Collision2D collision)
    {
        // _particleRenderer is cached late in Validations, so null here means that setup threw
        // before reaching it.
        if (null == _particleRenderer)
            return;

        if (currentTerrainObject == collision.gameObject)
        {
            wheelVelocity_center = body2D.velocity.magnitude;

            if (wheelVelocity_center > minVelocity)
            {
                wheelVelocity_radians = body2D.angularVelocity * 0.017453292f; // equivalente a Mathf.Deg2Rad
                // Example: 720 deg/s is 12.57 rad/s; radius 0.5 gives rim speed 6.28, centre speed
                // 4 gives slip 2.28 and factor (2.28 - 0.5) / 24.5 ≈ 0.07.
                wheelVelocity_meters = Mathf.Abs(wheelVelocity_radians * WheelRadius);

                skiddingCurrent = Mathf.Abs(wheelVelocity_meters - wheelVelocity_center);

                // Below skiddingMin the factor is 0 and skiddingDirection keeps its previous
                // value.
                if (skiddingCurrent < skiddingMin)
                {
                    skiddingFactor = 0;
                }
                else
                {
                    skiddingFactor = Mathf.InverseLerp(this.skiddingMin, this.skiddingMax, skiddingCurrent);

                    // +1 when the velocity lies within 90 degrees of the contact perpendicular;
                    // exactly 90 counts as -1.
                    skiddingDirection = Vector2.Angle(body2D.velocity, collisionPerpendicularDirection) < 90f ? 1f : -1f;
                }
            }
            else
            {
                skiddingFactor = 0;
            }

            // At factor 0 UpdateAudio changes nothing, so a playing sound keeps its last volume
            // and pitch until exit stops it.
            UpdateParticles();
            UpdateAudio();
        }
    }
    
    void OnCollisionExit2D(Collision2D collision)
    {
        if (null == _particleRenderer)
            return;

        if (currentTerrainObject == collision.gameObject)
        {
            _particleEmitter.emit = false;
            audioEffect.Stop();
        }
    }
    
    void UpdateParticles()
    {
        if (skiddingFactor > 0)
        {
            _particleEmitter.emit = true;
            _particleEmitter.minSize = Mathf.Lerp(minValues.MinSize, maxValues.MinSize, skiddingFactor);
            _particleEmitter.maxSize = Mathf.Lerp(minValues.MaxSize, maxValues.MaxSize, skiddingFactor);
            _particleEmitter.minEnergy = Mathf.Lerp(minValues.MinEnergy, maxValues.MinEnergy, skiddingFactor);
            _particleEmitter.maxEnergy = Mathf.Lerp(minValues.MaxEnergy, maxValues.MaxEnergy, skiddingFactor);
            _particleEmitter.minEmission = Mathf.Lerp(minValues.MinEmission, maxValues.MinEmission, skiddingFactor);
            _particleEmitter.maxEmission = Mathf.Lerp(minValues.MaxEmission, maxValues.MaxEmission, skiddingFactor);
            _particleRenderer.velocityScale = Mathf.Lerp(minValues.velocityScale, maxValues.velocityScale, skiddingFactor);

            // The Vector3 result goes into tempVelocity, then converts to Vector2, dropping z, for
            // the angle and magnitude work.
            tempVelocity2D = tempVelocity = Vector3.Lerp(minValues.velocity, maxValues.velocity, skiddingFactor);
            tempRndVelocity2D = tempRndVelocity = Vector3.Lerp(minValues.rndVelocity, maxValues.rndVelocity, skiddingFactor);

            originalVelocityAngle = Vector2.Angle(tempVelocity2D, Vector2.right);
            originalRndVelocityAngle = Vector2.Angle(tempRndVelocity2D, Vector2.right);

            // Only a reversed skid gets the extra angle.
            velocityVectorAngleAjust = skiddingDirection < 0 ? onInvertDirectionAddAngle : 0;

            // Keeps the magnitude and rebuilds the vector at the shifted angle: original 30,
            // deltaAngle 10 and reversed with the default 20 gives 30 - 10 + 20 = 40.
            MyMath.PolarToRetangular(ref tempVelocity, tempVelocity2D.magnitude, originalVelocityAngle - deltaAngle + velocityVectorAngleAjust);
            MyMath.PolarToRetangular(ref tempRndVelocity, tempRndVelocity2D.magnitude, originalRndVelocityAngle - deltaAngle + velocityVectorAngleAjust);

            // Multiplying by -1 then flips the turned vector for reversed skids.
            _particleEmitter.localVelocity = tempVelocity * this.skiddingDirection;
            _particleEmitter.rndVelocity = tempRndVelocity * this.skiddingDirection;
        }
        else
        {
            _particleEmitter.emit = false;
        }
    }
    
    void UpdateAudio()
    {
        if (skiddingFactor > 0)
        {
            // Volume rises linearly to audioVolumeMax: factor 0.5 with max 0.8 gives 0.4.
            audioEffect.volume = skiddingFactor * this.audioVolumeMax;
            audioEffect.pitch = audioPitchMin + (audioPitchVariable * skiddingFactor);

            // AudioSource.Play restarts the clip, so it is called only when nothing is playing.
            if (audioEffect.isPlaying == false)
                audioEffect.Play();
        }
    }

    /// <summary>
    /// Adds energy and renderer stretch to the endpoints; each field is lerped by skiddingFactor.
    /// </summary>
    [System.Serializable]
    public class ParticlesValues
    {
        public float MinSize;
        public float MaxSize;
        public float MinEnergy;
        public float MaxEnergy;
        public float MinEmission;
        public float MaxEmission;
        public Vector3 velocity;
        public Vector3 rndVelocity;
        [Tooltip("O quanto a particula estica quando com o aumento de velocidade")]
        public float velocityScale;
    }
}
