/*
 * Emits skid particles from the spin of a separate wheel body while that wheel touches this
 * object. Awake validates the wheel, the emitter's components and the wheel's circle collider,
 * then caches the scaled radius. Each contact-stay frame with the wheel turns its angular velocity
 * into rim speed, maps that to a 0-1 skidding factor and a direction, and UpdateParticles
 * interpolates emitter sizes, emission rates and velocities between minValues and maxValues.
 * Leaving contact switches emission off.
 */
using UnityEngine;

public class SingleSkidding : MonoBehaviourPhysic2D
{
    private const float MIN_VELOCITY_CONSIDERED = 0.01f;

    [Tooltip("Só vai simular se encostar neste corpo")]
    public GameObject wheelObject;
    Rigidbody2D wheelBody;
    float WheelRadius;

    [Tooltip("Setar aqui o GameObjet emissor de particulas")]
    public GameObject particlesGameObject;
    ParticleEmitter _particleEmitter;
    EllipsoidParticleEmitter _ellipsoidParticleEmitter;

    /// <summary>
    /// Written on every wheel contact frame; InverseLerp already clamps it to 0..1, the Range
    /// attribute only shapes the inspector slider.
    /// </summary>
    [Range(0, 1)]
    public float skiddingFactor;
    /// <summary>
    /// Either -1 or 1, it mirrors the emitter velocities.
    /// </summary>
    public float skiddingDirection;
    public float wheelVelocity_meters;
    float wheelVelocity_radians;

    Vector3 tempVelocity;
    Vector3 tempRndVelocity;

    [Tooltip("Valores que serao atribuidos ao ParticleEmiter\nQuando estiver em derrapagem minima")]
    public ParticlesValues minValues = new ParticlesValues();

    [Tooltip("Valores que serao atribuidos ao ParticleEmiter\nQuando estiver em derrapagem MAXIMA")]
    public ParticlesValues maxValues = new ParticlesValues();

    public float minAngularVelocity = 0.5f;

    public float skiddingMin = 0.5f;
    public float skiddingMax = 25f;

    protected override void Awake()
    {
        base.Awake();

        ValidateExistsBody2D();

        Validations();        
    }

    void Validations()
    {
        if (wheelObject == null)
        {
            throw new UnityException("A classe [SingleSkidding] precisa do seu [onlyWith] setado");
        }

        wheelBody = wheelObject.GetComponent<Rigidbody2D>();

        if (particlesGameObject == null)
        {
            throw new UnityException("A classe [SingleSkidding] precisa de um GameObject emissor de particulas para a derrapagem da roda");
        }

        _particleEmitter = particlesGameObject.GetComponent<ParticleEmitter>();

        if (_particleEmitter == null)
        {
            throw new UnityException("Na classe [SingleSkidding] o emissor de particulas especificado precisa ter um componente [ParticleEmitter]");
        }

        _ellipsoidParticleEmitter = particlesGameObject.GetComponent<EllipsoidParticleEmitter>();

        if (_ellipsoidParticleEmitter == null)
        {
            throw new UnityException("Na classe [SingleSkidding] o emissor de particulas especificado precisa ter um componente [EllipsoidParticleEmitter]");
        }

        // Emission starts off so particles appear only after a contact frame yields a positive
        // factor.
        _particleEmitter.emit = false;

        CircleCollider2D cicleCol = wheelObject.gameObject.GetComponent<CircleCollider2D>();
        if (cicleCol == null)
        {
            throw new UnityException("O script [SingleSkidding] deve ter associado uma RODA com circle collider 2D");
        }
        // Scaled by localScale.x only, e.g. radius 0.5 on a wheel scaled 2 gives 1.
        this.WheelRadius = cicleCol.radius * wheelObject.transform.localScale.x;
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (wheelObject == collision.gameObject)
        {
        }
    }
    
    void OnCollisionStay2D(Collision2D collision)
    {
        if (wheelObject == collision.gameObject)
        {
            // Rigidbody2D.angularVelocity is in degrees per second; below the threshold the factor
            // drops to 0 while skiddingDirection keeps its last value.
            if (Mathf.Abs(wheelBody.angularVelocity) > minAngularVelocity)
            {
                wheelVelocity_radians = wheelBody.angularVelocity * 0.017453292f; // equivalente a Mathf.Deg2Rad
                wheelVelocity_meters = wheelVelocity_radians * WheelRadius;

                // Rim speed maps linearly between the limits: 720 deg/s is 12.57 rad/s, times
                // radius 0.5 is 6.28, giving (6.28 - 0.5) / 24.5 ≈ 0.24 with the defaults.
                skiddingFactor = Mathf.InverseLerp(this.skiddingMin, this.skiddingMax, Mathf.Abs(wheelVelocity_meters));

                skiddingDirection = wheelVelocity_meters > 0 ? -1 : 1;
            }
            else
            {
                skiddingFactor = 0;
            }

            UpdateParticles();
            UpdateAudio();
        }
    }
    
    void OnCollisionExit2D(Collision2D collision)
    {
        if (wheelObject == collision.gameObject)
        {
            // Only emission stops; skiddingFactor keeps its last value until the next contact
            // frame.
            _particleEmitter.emit = false;
        }
    }
    
    void UpdateParticles()
    {
        if (skiddingFactor > 0)
        {
            _particleEmitter.emit = true;
            _particleEmitter.minSize = Mathf.Lerp(minValues.MinSize, maxValues.MinSize, skiddingFactor);
            _particleEmitter.maxSize = Mathf.Lerp(minValues.MaxSize, maxValues.MaxSize, skiddingFactor);
            _particleEmitter.minEmission = Mathf.Lerp(minValues.MinEmission, maxValues.MinEmission, skiddingFactor);
            _particleEmitter.maxEmission = Mathf.Lerp(minValues.MaxEmission, maxValues.MaxEmission, skiddingFactor);

            // Lerping as Vector2 drops the z of the configured velocities, so the emitter gets z =
            // 0.
            tempVelocity = Vector2.Lerp(minValues.velocity, maxValues.velocity, skiddingFactor);
            tempRndVelocity = Vector2.Lerp(minValues.rndVelocity, maxValues.rndVelocity, skiddingFactor);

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
    }

    /// <summary>
    /// Inspector endpoints; every field is interpolated by skiddingFactor between minValues and
    /// maxValues.
    /// </summary>
    [System.Serializable]
    public class ParticlesValues
    {
        public float MinSize;
        public float MaxSize;
        public float MinEmission;
        public float MaxEmission;
        public Vector3 velocity;
        public Vector3 rndVelocity;
    }
}
