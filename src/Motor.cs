/*
 * Drives a 2D vehicle's wheel hinge motors, engine sound, exhaust smoke and animator from throttle
 * and gear commands, using a small state machine held in `state`. Public commands are forwarded to
 * the current state object, which either records a desired torque or replaces `state` with a new
 * state object whose constructor does the entry work, such as switching joint motors on or off and
 * starting audio. Each frame, Update runs the state's Update, which eases currentTorqueFactor
 * toward the target through CalculateTorqueFactor and pushes the result into the joints, audio,
 * smoke and animation speed; afterwards it expires any running turbo. Start must run first,
 * because it validates required references and creates the Off state. Every state except Broken
 * switches to Broken on Break, and Broken has no transition out.
 */
using UnityEngine;
using System.Collections.Generic;

public class Motor : IMotor, IMotorStatus
{
    #region healthy interfaces

    /// <summary>
    /// Contract each motor state implements; Motor forwards its public commands and its per-frame
    /// Update to the single instance held in `state`.
    /// </summary>
    protected interface IMotorState
    {
        void Update ();
        void MotorStart ();
        void MotorEnd ();
        void Accelerate (float factorIntent);
        void GearOnAhead ();
        void GearOnReverse ();
        void GearFree ();
        void Break ();
    }

    #endregion
    #region inspector properties

    /// <summary>
    /// Neutral multiplier for both turbo factors; a velocity factor above it means a turbo is
    /// running, and Turbo only starts a new one when the factor equals it exactly.
    /// </summary>
    private const float TURBO_OFF_FACTOR = 1f;
    
    /// <summary>
    /// Null until Start creates the Off state; the public command methods check for null, so calls
    /// made before then are dropped.
    /// </summary>
    protected IMotorState state; 

    public float maxSpeed;
	public float maxTorque;

    [Tooltip("Enquanto nao larga o freio e fica acelerando.. \nesta será a proporcao de torque adicionado\npara fazer o carro balançar mais")]
    public float addTorqueFactorOnAxisFixed;

    public int turboCount;

    public float turboDuration;

    /// <summary>
    /// Both moments come from Time.realtimeSinceStartup, so turbo timing ignores Time.timeScale;
    /// turboEndMoment stays 0 until a turbo first expires.
    /// </summary>
    protected float turboStartMoment;
    protected float turboEndMoment;

    /// <summary>
    /// Smoothed torque actually applied; CalculateTorqueFactor moves it toward desiredTorqueFactor
    /// times turboTorqueFactor, so it can exceed 1 during a turbo or in neutral.
    /// </summary>
    [Range(0,2)]
    public float currentTorqueFactor;

    /// <summary>
    /// Target written by the states' Accelerate; it exceeds 1 when scaled by
    /// torqueFactorOnGearsOff.
    /// </summary>
    [Range(0,2)]
    public float desiredTorqueFactor;

    [Tooltip("Efeito continuo\nDe idle até aceleração máxima\nEfeito sempre presente")]
    public AudioSource audioMotor;

    [Tooltip("Efeitos do motor em aceleração (contínuo)\nSó toca enquanto o jogador segura o acelerador")]
    public MotorAudioEffect audioAccelerating;

    [Tooltip("Efeito do motor em uma arrancada\nUsado no TURBO")]
    public MotorAudioEffectOnce audioPower;
    /// <summary>
    /// When set, the Broken state stops the engine loop at once instead of letting it wind down
    /// with the torque.
    /// </summary>
    public bool onBreakMute;

    public ParticleEmitter smokeEmitter;
    [Tooltip("Energia maxima na emissao de fumaça")]
    public float smokeEnergyMin;

    [Tooltip("Energia maxima na emissao de fumaça")]
    public float smokeEnergyMax;

    [Tooltip("(automático)\nCorpo como base para calcular uma adição\nde velocidade à fumaça de escape")]
    public Rigidbody2D smokeEmissionBodyReference;
    /// <summary>
    /// Filled in Start or SetEscape; the Broken state deactivates this object to stop the smoke.
    /// </summary>
    protected GameObject smokeEmitterObject;

    public Escape escape;

    public GameObject brokenEffect;
    public GameObject turboEffect;

    public Animator MotorAnimator;

    /// <summary>
    /// Used only in neutral: seconds between vertical pushes on body2D and their size; an interval
    /// of zero or less turns the shake off.
    /// </summary>
    public float vibrationInterval;
    public float vibrationForce;

    public bool StartOnWake;
    /// <summary>
    /// True when the forward-gear state found no enabled traction joint; UpdateAudio then follows
    /// the torque factor instead of wheel spin.
    /// </summary>
    private bool flagNoTraction;

    /// <summary>
    /// Set to true by the first Update and read back through IsReady.
    /// </summary>
    [HideInInspector]
    public bool
        _IsReady;

    [Tooltip("Fator de velocidade maxima na Ré. (nao afeta o mais o torque)")]
    public float reverseTorqueFactor = 0.5f;

    /// <summary>
    /// The Broken state overwrites this with 1.
    /// </summary>
    [Tooltip("Tempo de resposta do motor 1/torqueResponse. \nEx.: 0.5(lento) = 2 segundos.\n6(rápido) = 0.16 segundos")]
    public float torqueResponse = 2;

    [Tooltip("Fator que reduz o tempo de 'descida' do torque, ao soltar o acelerador.\nEx. 0.5 fará o tempo de decida ser metade do tempo de subida do torque. 1 deixará igual.")]
    [Range(0.1f, 1)]
    public float torqueDownSmothing = 0.5f;

    [Tooltip("Proporção do torque quando estiver acelerando e segurando o freio\nAo soltar o freio o carro andará no maximo com este torque")]
    public float torqueFactorOnGearsOff = 1.2f;

    [Tooltip("Fator que reduz o tempo de 'descida' do torque, ao soltar o acelerador.\nEx. 0.5 fará o tempo de decida ser metade do tempo de subida do torque. 1 deixará igual.\n(enquanto segura o freio)")]
    [Range(0.1f, 1)]
    public float torqueDownSmothingOnAxisFixed = 0.5f;

    /// <summary>
    /// Scratch values of CalculateTorqueFactor; only meaningful within a single call.
    /// </summary>
    private float newDesiredTorqueFactor, previousTorque, newCurrentTorqueFactor, torqueResponseCurrentFactor;

    public Breaking startBreakingEffect;

    /// <summary>
    /// Written by UpdateAudio: the summed absolute wheel spin and its per-wheel ratio to maxSpeed,
    /// the latter public so the last value shows in the Inspector.
    /// </summary>
    private float velocidadeTotalDasRodas;
    public float fatorDeVelocidadeDasRodas;
    private float factorWheelsConsideredInAudio;

    /// <summary>
    /// Copied into the active factors when Turbo fires: 2 doubles forward and reverse joint motor
    /// speed, 1.4 raises the torque target by 40%.
    /// </summary>
    public float turboVelocityModifier = 2;

    public float turboTorqueModifier = 1.4f;

    /// <summary>
    /// Active turbo multipliers; Update restores both to TURBO_OFF_FACTOR once turboDuration real
    /// seconds have passed.
    /// </summary>
    public float turboVelocityFactor = TURBO_OFF_FACTOR;
    protected float turboTorqueFactor = TURBO_OFF_FACTOR;

    /// <summary>
    /// Hinge joints whose motors the gear states drive; null entries are skipped.
    /// </summary>
    public List<HingeJoint2D> Tractions = new List<HingeJoint2D>();

    /// <summary>
    /// Rigidbodies found on the Tractions objects, rebuilt on each MotorStart and averaged by
    /// UpdateAudio.
    /// </summary>
    private List<Rigidbody2D> tractionsBodies = new List<Rigidbody2D>();

    [Tooltip("Efeito contínuo\nValor do Pitch para aceleracao minima")]
    [Range(0,3)]
    public float audioPitchMin = 0.5f;

    [Tooltip("Efeito contínuo\nValor do Pitch para aceleracao máxima")]
    [Range(0.1f,3)]
    public float audioPitchMax = 1.2f;
    /// <summary>
    /// Any value of zero or less for the maximum makes Awake derive both bounds from the audio
    /// source's own volume.
    /// </summary>
    public float audioVolumeMin = -1;
    public float audioVolumeMax = -1;

    [Tooltip("Energia DEFAULT na emissao de fumaça, se os valores acima estiverem zerados")]
    public float smokeEnergy = 0.5f;
    /// <summary>
    /// Bounds of the smoke emission rate, interpolated by torque factor in UpdateAnimation.
    /// </summary>
    public float smokeEmissionMin = 1;
    public float smokeEmissionMax = 4;

    /// <summary>
    /// SetEscape uses this as particle speed along the escape direction, and the next value as the
    /// size of an opposing force.
    /// </summary>
    public float smokeEmissionVelocity = 1.5f;

    public float smokeEmissionInverseForce = 3;

    [Tooltip("Proporção da [Velocidade do emissor] \nque será adicionada à velocidade das particulas")]
    [Range(0, 1)]
    public float smokeEmissionBodyVelocityScale = 0.5f;

    /// <summary>
    /// When true, SetEscape also moves the turbo effect onto the escape.
    /// </summary>
    public bool turboEffectOnScape = true;

    /// <summary>
    /// UpdateAnimation sets animator speed to min plus factor times change, for example 1.5 + 0.5 *
    /// 3 = 3 at half torque.
    /// </summary>
    public float animationMinSpeed = 1.5f;
    public float animationChangeSpeed = 3;

    #region emptymotor

    /// <summary>
    /// Set by OnBreak right after the state switches to Broken; Turbo and TurboTimeLeft check it.
    /// </summary>
    public bool IsBroken
    {
        get; private set;
    }

    /// <summary>
    /// Range of an optional looping sound; with no source assigned, enabled is false and every use
    /// of it is skipped.
    /// </summary>
    [System.Serializable]
    public class MotorAudioEffect
    {
        public AudioSource source;
        public float volumeMin = 0;

        [Range(0,3)]
        public float pitchMin = 0.5f;

        [Range(0.1f, 3)]
        public float pitchMax = 1.2f;

        public float volumeMax = 1;

        public bool enabled
        {
            get
            {
                return null != source;
            }
        }
    }

    /// <summary>
    /// Optional one-shot sound played by Turbo, which records when it last played.
    /// </summary>
    [System.Serializable]
    public class MotorAudioEffectOnce
    {
        public AudioSource source;
        [HideInInspector]
        public float lastPlayMoment;
        public float minInterval = 4;

        public bool enabled
        {
            get
            {
                return null != source;
            }
        }
    }

    /// <summary>
    /// Base for the concrete states: every command does nothing unless overridden, so a command
    /// that has no meaning in a state, such as GearOnAhead while Off, is ignored. _startTime is the
    /// real time the state was entered.
    /// </summary>
    protected abstract class MotorState : IMotorState
    {
        protected Motor _motor;
        protected float _startTime;

        public MotorState (Motor motor)
        {
            _motor = motor;
            _startTime = Time.realtimeSinceStartup;
        }

        public virtual void Update()
        {
        }

        public virtual void MotorStart()
        {
        }

        public virtual void MotorEnd()
        {
        }

        public virtual void Accelerate(float factorIntent)
        {
        }

        public virtual void GearFree()
        {

        }

        public virtual void GearOnAhead()
        {
        }

        public virtual void GearOnReverse()
        {
        }

        public virtual void Break()
        {
        }
    }

    /// <summary>
    /// Off: the constructor stops smoke, zeroes torque and drops audio to its minimum pitch and
    /// volume; only MotorStart or Break leave this state.
    /// </summary>
    protected class MotorState_Off : MotorState
    {
        public MotorState_Off(Motor motor) : base(motor)
        {
            _motor.smokeEmitter.emit = false;
            _motor.currentTorqueFactor = 0;
            _motor.desiredTorqueFactor = 0;

            _motor.UpdateAudio();

            if (_motor.audioAccelerating.enabled)
            {
                _motor.audioAccelerating.source.Stop();
            }
        }

        public override void MotorStart()
        {
            // Rebuilt before the gear states read it, so wheel-based audio averages the bodies in
            // the current Tractions list.
            _motor.ListTractionBodies();

            _motor.smokeEmitter.emit = true;
            _motor.MotorAnimator.SetBool("on", true);

            if ( null != _motor.audioMotor && _motor.audioMotor.enabled)
            {
                // Starts the loop at pitch 0; the GearsFree constructor entered below sets it
                // straight away from the torque factor.
                _motor.audioMotor.pitch = 0;
                _motor.audioMotor.Play();
            }

            if (_motor.audioAccelerating.enabled)
            {
                _motor.audioAccelerating.source.volume = 0;
                _motor.audioAccelerating.source.Play();
            }
 
            _motor.currentTorqueFactor = 0;
            _motor.desiredTorqueFactor = 0;
            _motor.state = new MotorState_GearsFree(_motor);
        }

        public override void Break()
        {
            _motor.state = new MotorState_Broken(_motor);
        }
    }

    /// <summary>
    /// Neutral: joint motors are switched off so the wheels roll freely, while throttle still revs
    /// the engine; sound follows the torque factor rather than wheel spin.
    /// </summary>
    protected class MotorState_GearsFree: MotorState
    {
        float _lastVibrationTime;
        float _lastVibrationSign = 1;

        public MotorState_GearsFree(Motor motor) : base(motor)
        {
            foreach (HingeJoint2D tObj in _motor.Tractions)
            {
                _motor.TractionOFF(tObj);
            }

            // Resumes the loop if it stopped, for example when coming back from a gear state.
            if (!_motor.audioMotor.isPlaying)
            {
                _motor.audioMotor.Play();
            }

            _motor.UpdateAnimation(_motor.currentTorqueFactor);
            _motor.UpdateAudio(_motor.currentTorqueFactor);

            _lastVibrationTime = _startTime;
        }

		public override void Update()
        {
            // Smoke and animation are only refreshed when the torque factor actually changed this
            // frame.
            if (_motor.CalculateTorqueFactor())
            {
                _motor.UpdateAnimation(_motor.currentTorqueFactor);
            }

            _motor.UpdateSmokeAdditionalVelocity();

            _motor.UpdateAudio(_motor.currentTorqueFactor);

            // Each time vibrationInterval real seconds pass, the sign flips before pushing, so
            // successive pushes alternate between up and down.
            if (_motor.vibrationInterval > 0)
            {
                if ((Time.realtimeSinceStartup - _lastVibrationTime) > _motor.vibrationInterval)
                {
                    _lastVibrationTime = Time.realtimeSinceStartup;
                    _lastVibrationSign *= -1;

                    _motor.body2D.AddForce(new Vector2(0, _lastVibrationSign * _motor.vibrationForce));
                    _motor.body2D.AddForce(new Vector2(0, _lastVibrationSign * _motor.vibrationForce));
                }
            }
        }

        public override void Accelerate(float factorDesired)
        {
            // Full throttle 1 with torqueFactorOnGearsOff 1.2 targets 1.2, so the engine revs
            // above the level the forward gear allows when the axis is free.
            _motor.desiredTorqueFactor = factorDesired * _motor.torqueFactorOnGearsOff;
        }

        public override void GearOnAhead()
        {
            _motor.state = new MotorState_GearsON_Ahead(_motor);
        }

        public override void GearOnReverse()
        {
            _motor.state = new MotorState_GearsON_Reverse(_motor);
        }

        public override void MotorEnd()
        {
            _motor.state = new MotorState_Off(_motor);
        }

        public override void Break()
        {
            _motor.state = new MotorState_Broken(_motor);
        }
    }

    /// <summary>
    /// Forward gear: the constructor, and every frame in which the torque factor changes, re-enable
    /// the joint motors and push speed and torque into them.
    /// </summary>
    protected class MotorState_GearsON_Ahead: MotorState
    {
        public MotorState_GearsON_Ahead (Motor motor) : base (motor)
        {
            TractionNow();
        }

        public override void Update()
        {
            if (_motor.CalculateTorqueFactor())
            {
                TractionNow();
            }

            _motor.UpdateSmokeAdditionalVelocity();
            _motor.UpdateAudio();
        }

        private void TractionNow()
        {
            bool tFoundEnabled = false;

            foreach (HingeJoint2D tObj in _motor.Tractions)
            {
                _motor.TractionON(tObj);
                _motor.Accelerate(tObj);

                // Ends true if any joint is enabled; with an empty list or all joints disabled,
                // flagNoTraction becomes true and audio falls back to the torque factor.
                tFoundEnabled |= tObj.enabled;
            }

            _motor.flagNoTraction = !tFoundEnabled;

            _motor.UpdateAnimation(_motor.currentTorqueFactor);
        }
            
        public override void Accelerate(float factorDesired)
        {
			// While the axis is reported blocked, the target is scaled as in neutral; otherwise
			// the throttle value is used unchanged.
			if (_motor._axisBlocked)
            {
                _motor.desiredTorqueFactor = factorDesired * (_motor.torqueFactorOnGearsOff);
            }
            else
            {
                _motor.desiredTorqueFactor = factorDesired;
            }
        }

        public override void GearOnReverse()
        {
            _motor.state = new MotorState_GearsON_Reverse(_motor);
        }
        public override void GearFree()
        {
            _motor.state = new MotorState_GearsFree(_motor);
        }
        public override void MotorEnd()
        {
            _motor.state = new MotorState_Off(_motor);
        }
        public override void Break()
        {
            _motor.state = new MotorState_Broken(_motor);
        }
    }

    /// <summary>
    /// Reverse gear mirrors the forward gear but drives the joints backwards; it leaves
    /// flagNoTraction as it was.
    /// </summary>
    protected class MotorState_GearsON_Reverse: MotorState
    {
        public MotorState_GearsON_Reverse(Motor motor) : base(motor)
        {
            TractionNow();
        }

        public override void Update()
        {
            if (_motor.CalculateTorqueFactor())
            {
                TractionNow();
            }

            _motor.UpdateSmokeAdditionalVelocity();
            _motor.UpdateAudio();
        }

        private void TractionNow()
        {
            foreach (HingeJoint2D tObj in _motor.Tractions)
            {
                _motor.TractionON(tObj);
                // Reverse speed follows the smoothed currentTorqueFactor, whereas the forward gear
                // uses desiredTorqueFactor for speed.
                _motor.Reverse(tObj, _motor.currentTorqueFactor);
            }

            _motor.UpdateAnimation(_motor.currentTorqueFactor);
        }
            
        public override void Accelerate(float factorDesired)
        {
			if (_motor._axisBlocked)
            {
                _motor.desiredTorqueFactor = factorDesired * (_motor.torqueFactorOnGearsOff);
            }
            else
            {
                _motor.desiredTorqueFactor = factorDesired;
            }
        }

        public override void GearFree()
        {
            _motor.state = new MotorState_GearsFree(_motor);
        }
        public override void GearOnAhead()
        {
            _motor.state = new MotorState_GearsON_Ahead(_motor);
        }
        public override void MotorEnd()
        {
            _motor.state = new MotorState_Off(_motor);
        }
        public override void Break()
        {
            _motor.state = new MotorState_Broken(_motor);
        }
    }

    /// <summary>
    /// Broken: overrides only Update, so no command switches away from it.
    /// </summary>
    protected class MotorState_Broken: MotorState
    {
        public MotorState_Broken(Motor motor) : base(motor)
        {
            foreach (HingeJoint2D tObj in _motor.Tractions)
            {
                _motor.TractionOFF(tObj);
            }

            // A zero torque is raised to 0.2 so the engine has something to wind down from.
            if (_motor.currentTorqueFactor == 0)
                _motor.currentTorqueFactor = 0.2f;

            _motor.desiredTorqueFactor = 0;
            // A slow response, a lower pitch range and a zero minimum animation speed make the
            // dying engine fade. At 50 fps with torqueDownSmothing 0.5, t = 1 * 0.02 * 0.5 = 0.01,
            // so 0.2 loses about 1% per frame until it snaps to 0 below 0.02.
            _motor.torqueResponse = 1;
            _motor.audioPitchMax = 0.65f;
            _motor.audioPitchMin = 0.4f;
            _motor.animationMinSpeed = 0;

            _motor.smokeEmitterObject.SetActive(false);
            if (null!=_motor.brokenEffect)
                _motor.brokenEffect.SetActive(true);

            _motor.MotorAnimator.SetBool("broken", true);

            if (_motor.audioAccelerating.enabled)
            {
                _motor.audioAccelerating.source.Stop();
            }
        }

        public override void Update()
        {
            if (_motor.onBreakMute)
            {
                _motor.audioMotor.Stop();
            }
            else
            {
                // The target is 0 here, so the factor only falls.
                _motor.CalculateTorqueFactor();
                _motor.UpdateAnimation(_motor.currentTorqueFactor);

                // The snap to exactly 0 in CalculateTorqueFactor is what stops the sound.
                if (_motor.currentTorqueFactor==0)
                    _motor.audioMotor.Stop();
                else
                    _motor.UpdateAudio(_motor.currentTorqueFactor);
            }
        }
    }

    #endregion
    #endregion
    #region propriedades calculadas

    public override bool IsReady
    {
        get
        {
            return _IsReady;
        }
    }

    /// <summary>
    /// Each command below goes to the current state and is dropped before Start has created one.
    /// </summary>
    public override void  Accelerate (float factor)
    {
        if (null!=state)
            state.Accelerate(factor);
    }

    public override void  GearFree ()
    {
        if (null!=state)
            state.GearFree();
    }

    public override void  GearOnAhead ()
    {
        if (null!=state)
            state.GearOnAhead();
    }

    public override void  GearOnReverse ()
    {
        if (null!=state)
            state.GearOnReverse();
    }

    
	public override void MotorStart()
    {
		if (null!=state)
            state.MotorStart();
    }



	public override void  MotorEnd ()
    {
		if (null!=state)
            state.MotorEnd();
    }

    #endregion

    public override int TurboCount
    {
        get
        {
            return turboCount;
        }
        set
        {
            turboCount = value;
        }
    }


    /// <summary>
    /// With turboDuration 3 and a start 1.2 s ago this gives 1.8; Max stops it going negative in
    /// the frame before Update expires the turbo.
    /// </summary>
    public override float TurboTimeLeft
    {
        get
        {
            // This returns the seconds remaining until the turbo ends.
            // It is 0 when broken or when no turbo is active.
            return (!IsBroken && turboVelocityFactor > TURBO_OFF_FACTOR) ? Mathf.Max(0f, turboDuration - (Time.realtimeSinceStartup - turboStartMoment)) : 0;
        }
    }

    /// <summary>
    /// True from the frame Turbo fires until Update expires the turbo.
    /// </summary>
    public bool IsTurboOn
    {
        get
        {
            return turboVelocityFactor > TURBO_OFF_FACTOR && (Time.realtimeSinceStartup - turboStartMoment) > 0;
        }
    }

    /// <summary>
    /// Consumes one charge only when not broken, charges remain and no turbo is running, so
    /// pressing again during a turbo wastes nothing.
    /// </summary>
    public  override void Turbo()
    {
        if (IsBroken == false && turboCount > 0 && turboVelocityFactor == TURBO_OFF_FACTOR )
        {
            turboCount--;
            
            turboStartMoment = Time.realtimeSinceStartup;
            turboVelocityFactor = turboVelocityModifier;
            turboTorqueFactor = turboTorqueModifier;

            if (null!=turboEffect)
                turboEffect.SetActive(true);

            // The sound only plays if more than 0.1 s have passed since the previous turbo ended.
            if (audioPower.enabled && (turboStartMoment - turboEndMoment) > 0.1f)
            {
                audioPower.lastPlayMoment = turboStartMoment;
                audioPower.source.Play();
            }
        }
    }

    #region unity calls

    /// <summary>
    /// With the default -1, a source volume of 0.8 gives a maximum of 0.8 and a minimum of 0.56.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ValidateExistsBody2D();

        if (audioVolumeMax <= 0)
        {
            audioVolumeMax = audioMotor.volume;
            audioVolumeMin = audioVolumeMax * 0.7f;
        }
    }

	/// <summary>
	/// Validation comes first because the Off constructor touches the smoke emitter and audio; the
	/// Contains check keeps the motor from being registered twice as a break listener.
	/// </summary>
	void Start ()
	{
		ValidadeInitialProperties();
        smokeEmitterObject = smokeEmitter.gameObject;

        // ouve eventos do proprio motor
        BreakableByImpact tBreakable = gameObject.GetComponent<BreakableByImpact>();
        if (null != tBreakable && !tBreakable.onBreakListeners.Contains(this))
        {
            tBreakable.onBreakListeners.Add(this);
        }

		state = new MotorState_Off(this);
        if (StartOnWake)
            MotorStart();
    }


    /// <summary>
    /// Eases currentTorqueFactor toward desiredTorqueFactor times turboTorqueFactor and returns
    /// whether it changed. Rising example: target 1.4, current 0, torqueResponse 2, deltaTime 0.02
    /// gives t = 0.04 and a new value of 0.056. Mathf.Lerp clamps t to 1, so a very long frame
    /// jumps straight to the target.
    /// </summary>
    protected bool CalculateTorqueFactor()
    {
        newDesiredTorqueFactor = desiredTorqueFactor * turboTorqueFactor;

        // briga: tornar o movimento mais suave, de acordo com a responsividade do motor

        previousTorque = currentTorqueFactor;

        // Rising uses the full rate; falling is slowed by the smoothing factor, using the
        // blocked-axis variant while the axis is blocked.
        torqueResponseCurrentFactor = (newDesiredTorqueFactor > previousTorque)? 1 : (_axisBlocked? torqueDownSmothingOnAxisFixed : torqueDownSmothing);

        newCurrentTorqueFactor = Mathf.Lerp(
            previousTorque,
            newDesiredTorqueFactor,
            torqueResponse * Time.deltaTime * torqueResponseCurrentFactor);

        // Once a rise passes 95% of the target it snaps to the target, for example above 1.33 for
        // 1.4; a fall snaps to 0 below 0.02, so neither end creeps forever.
        if (previousTorque < newDesiredTorqueFactor)
        {
            currentTorqueFactor = (newCurrentTorqueFactor > newDesiredTorqueFactor * 0.95f) ? newDesiredTorqueFactor : newCurrentTorqueFactor;
        }
        else
        {
            currentTorqueFactor = (newCurrentTorqueFactor < 0.02f) ? 0 : newCurrentTorqueFactor;
        }

        return previousTorque != currentTorqueFactor;
    }


    /// <summary>
    /// Skips null joints and joints whose object has no Rigidbody2D.
    /// </summary>
    protected void ListTractionBodies()
    {
        tractionsBodies.Clear();

        foreach (HingeJoint2D t in Tractions)
        {
            if (t!=null && t.gameObject!=null)
            {
                Rigidbody2D tBody =  t.gameObject.GetComponent<Rigidbody2D>();

                if (null!=tBody)
                {
                    tractionsBodies.Add(tBody);
                }
            }
        }
    }

	/// <summary>
	/// Runs the state's per-frame work first, then checks turbo expiry.
	/// </summary>
	void Update ()
    {
        this._IsReady = true;

        state.Update();

        // caso o turbo esteja ativado e passado duracao do turbo...cortar
        if (turboVelocityFactor > TURBO_OFF_FACTOR && (Time.realtimeSinceStartup - turboStartMoment) > turboDuration)
        {
            turboVelocityFactor = TURBO_OFF_FACTOR;
            turboTorqueFactor = TURBO_OFF_FACTOR;

            if (null!=turboEffect)
                turboEffect.SetActive(false);

            // Recorded so Turbo can tell whether a new turbo follows this one too closely to
            // replay its sound.
            turboEndMoment = Time.realtimeSinceStartup;
        }
	}
		
    /// <summary>
    /// A missing audio source, smoke emitter or animator throws before Start creates any state,
    /// which leaves the motor without a state so every command is ignored.
    /// </summary>
    void ValidadeInitialProperties()
    {
        if (null == audioMotor)
            throw new UnityException("O motor precisa de um AudioSource");

        if (null == smokeEmitter)
            throw new UnityException("O motor precisa de um emissor de fumaça");
        
        if (null == MotorAnimator)
            throw new UnityException("O motor precisa de um Animator");

        if (null!=brokenEffect)
            brokenEffect.SetActive(false);

        if (null!=turboEffect)
            turboEffect.SetActive(false);

        if (smokeEnergyMin == 0)
            smokeEnergyMin = smokeEnergy;

        if (smokeEnergyMax == 0)
            smokeEnergyMax = smokeEnergy;

        // Smoke takes on the motor's own body velocity until SetEscape supplies the escape's body.
        if (null==smokeEmissionBodyReference)
        {
            smokeEmissionBodyReference = body2D;
        }
    }
		
    /// <summary>
    /// Derives the audio factor from torque, or from wheel spin when the joints drive the wheels
    /// freely.
    /// </summary>
    void UpdateAudio()
    {
        // velocity of effect = wheels rotation
        if (currentTorqueFactor > 0)
        {
            if (this.flagNoTraction || _axisBlocked)
            {
                UpdateAudio(currentTorqueFactor);
            }
            else
            {
                velocidadeTotalDasRodas = 0;

                foreach (Rigidbody2D tBody in tractionsBodies)
                {
                    velocidadeTotalDasRodas += Mathf.Abs(tBody.angularVelocity);
                }

                // Two wheels spinning at 300 and -500 sum to 800 in absolute value, giving 400 per
                // wheel; with maxSpeed 800 the factor is 0.5.
                fatorDeVelocidadeDasRodas = velocidadeTotalDasRodas / tractionsBodies.Count / maxSpeed;

                UpdateAudio(fatorDeVelocidadeDasRodas);
            }
        }
        else
        {
            UpdateAudio(0);
        }
    }

	/// <summary>
	/// Motor speed follows the throttle target instantly, scaled by turbo, while torque follows the
	/// smoothed factor. With the axis blocked, speed is pinned to maxSpeed and torque is raised by
	/// addTorqueFactorOnAxisFixed.
	/// </summary>
	void Accelerate(HingeJoint2D tractionObject)
    {
        if (null!=tractionObject)
        {
            JointMotor2D tMotor = tractionObject.motor;

            if (_axisBlocked)
                tMotor.motorSpeed = maxSpeed;
            else
                tMotor.motorSpeed = maxSpeed * desiredTorqueFactor * turboVelocityFactor;

            if (_axisBlocked)
                tMotor.maxMotorTorque = maxTorque * currentTorqueFactor * (1+addTorqueFactorOnAxisFixed);
            else
                tMotor.maxMotorTorque = maxTorque * currentTorqueFactor;
            
            // JointMotor2D is a struct, so the edited copy must be written back for the joint to
            // change.
            tractionObject.motor = tMotor;
        }
    }

	/// <summary>
	/// With maxSpeed 800, factor 1, reverseTorqueFactor 0.5 and no turbo, motor speed is -400.
	/// </summary>
	void Reverse(HingeJoint2D tractionObject, float factor)
    {
        if (null!=tractionObject)
        {
            JointMotor2D tMotor = tractionObject.motor;

            tMotor.motorSpeed = -(maxSpeed * factor * reverseTorqueFactor * turboVelocityFactor);
            tMotor.maxMotorTorque = maxTorque * currentTorqueFactor;
            
            tractionObject.motor = tMotor;
        }
    }

	void TractionOFF(HingeJoint2D tractionObject)
    {
        if (null!=tractionObject)
        {
            tractionObject.useMotor = false;
        }
    }

	void TractionON(HingeJoint2D tractionObject)
    {
        if (null!=tractionObject)
        {
            tractionObject.useMotor = true;
        }
    }

    #endregion

    /// <summary>
    /// Pitch is a linear map that is not clamped, so a factor above 1 pushes it past the maximum
    /// (factor 1.4 with a range of 0.5 to 1.2 gives 1.48), while Mathf.Lerp caps volume at its
    /// maximum.
    /// </summary>
    void  UpdateAudio(float factorWheels)
    {
        // =============== ATUALIZA AUDIO
        audioMotor.pitch = audioPitchMin + (audioPitchMax - audioPitchMin) * factorWheels;
        audioMotor.volume = Mathf.Lerp(audioVolumeMin, audioVolumeMax, factorWheels);

        if (audioAccelerating.enabled)
        {
            AudioSource tsource = audioAccelerating.source;

            tsource.pitch = audioAccelerating.pitchMin + (audioAccelerating.pitchMax - audioAccelerating.pitchMin) * factorWheels;
            tsource.volume = Mathf.Lerp(audioAccelerating.volumeMin, audioAccelerating.volumeMax, factorWheels);
        }
    }

    #region Rotinas para atualizar estados do motor (a cada frame)

    /// <summary>
    /// At factor 0.5 with emission bounds 1 and 4, the maximum emission is 2.5 and the minimum is
    /// 1.25.
    /// </summary>
    protected void UpdateAnimation(float factor)
    {
        // =============== ATUALIZA PARTICULAS DE FUMACA
        if (null != smokeEmitter)
        {
            smokeEmitter.maxEnergy = smokeEnergyMax;
            smokeEmitter.minEnergy = smokeEnergyMin;
            smokeEmitter.maxEmission = Mathf.Lerp(smokeEmissionMin, smokeEmissionMax, factor);
            smokeEmitter.minEmission = smokeEmitter.maxEmission * 0.5f;
        }

        // =============== ATUALIZA VELOCIDADE DA ANIMACAO DO MOTOR
        MotorAnimator.speed = animationMinSpeed + (factor * animationChangeSpeed);
    }

    /// <summary>
    /// Particles inherit a share of the reference body's velocity, so smoke trails the vehicle's
    /// motion.
    /// </summary>
    protected void UpdateSmokeAdditionalVelocity()
    {
        // =============== ATUALIZA PARTICULAS DE FUMACA  (calcula a oscilacao do corpo para aplicar as particulas de fumaça)
        smokeEmitter.worldVelocity = smokeEmissionBodyReference.velocity * smokeEmissionBodyVelocityScale;
    }

    #endregion

    /// <summary>
    /// Only acts while no escape is set, so an escape assigned in the Inspector or a second call
    /// leaves everything unchanged. It moves the smoke emitter, and optionally the turbo effect, to
    /// the escape's emitter point and aims the particles along its direction.
    /// </summary>
    public void SetEscape(Escape param_escape)
    {
        // verifica se o escape é o default do motor
        if (null == escape)
        {
            escape = param_escape;

            smokeEmitterObject = smokeEmitter.gameObject;
            smokeEmitterObject.transform.parent = escape.gameObject.transform;
            smokeEmitterObject.transform.position = escape.emitterPosition.transform.position;

            if (null != turboEffect && turboEffectOnScape)
			{
                turboEffect.transform.parent = escape.gameObject.transform;
                turboEffect.transform.position = escape.emitterPosition.transform.position;

                Quaternion tAngle = turboEffect.transform.localRotation;
                tAngle.eulerAngles = new Vector3(0, 0, escape.turboEffectAngle);
                turboEffect.transform.localRotation = tAngle;
			}

            // excluir o PARENT!! (direção da EMISSAO=forward) como um filho do móvel é suficiente., o parent é puro posicionamento apenas
            GameObject.Destroy(escape.emitterPosition);

            // Read after the Destroy call above, which Unity defers to the end of the frame, so
            // the emitter position read earlier is still valid.
            Vector3 tParticleDirection = escape.emitterLocalDirection.normalized;

            // calcula os parâmetros do emissor de partículas
            smokeEmitter.localVelocity = tParticleDirection * smokeEmissionVelocity;

            //  O lance da FORÇA é inverso 
            Vector3 tImpulse = tParticleDirection * -1;

            // The force points opposite the emission direction, so particles slow after leaving
            // the pipe.
            ParticleAnimator tAnimator = smokeEmitterObject.GetComponent<ParticleAnimator>();
            tAnimator.force = tImpulse * Mathf.Abs(smokeEmissionInverseForce);

            // The escape's break events arrive in OnBreak carrying the escape's object, which does
            // not match this motor, so they leave the motor running.
            BreakableBase tBreakable = escape.gameObject.GetComponent<BreakableBase>();

            if (null != tBreakable)
            {
                tBreakable.onBreakListeners.Add(this);
            }

            // informa a referencia do corpo do escape para o calculo da velocidade de emissao
            if (null != escape.body2D)
            {
                smokeEmissionBodyReference = escape.body2D;
            }
        }
    }

	/// <summary>
	/// Only reacts to this motor's own object breaking; a repeat call finds the state already
	/// Broken, where Break does nothing.
	/// </summary>
	public override void  OnBreak (GameObject objectBroken)
    {
        if (objectBroken == gameObject)
        {
            state.Break();
            IsBroken = true;
        }
    }

	/// <summary>
	/// Prefers a breaking effect with a random delay between the two times; otherwise it sets the
	/// flag on the object's BreakableBase.
	/// </summary>
	public override void  BreakNow (float minTime, float maxTime)
    {
        if (startBreakingEffect != null)
        {
            startBreakingEffect.StartBreaking(UnityEngine.Random.Range(minTime, maxTime));
        }
        else
        {
            BreakableBase tbreakable = gameObject.GetComponent<BreakableBase>();
            if (null != tbreakable)
            {
                tbreakable.breakNow = true;
            }
        }
    }

	/// <summary>
	/// Read by the gear states' Accelerate, by the joint updates, by torque smoothing and by
	/// UpdateAudio.
	/// </summary>
	bool _axisBlocked;
	public override void  InformAxisBlocked (bool blocked)
    {
        _axisBlocked = blocked;
    }
}
