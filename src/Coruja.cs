/*
 * Drives an owl character as a state machine: Unity's Update, trigger and collision callbacks on
 * Coruja are forwarded to the state object held in _state, and each nested state reacts to them. A
 * state sets up the physics, joint, angle-keeping, breakable and animator components in its
 * constructor, and moves to the next state by storing a new state object on the owl. The usual
 * path runs from sleeping to waking, idle, flying toward a chosen perch point (ElipontoPassaro),
 * perched, pulling, and then flying with the perch as cargo before flying free again. The states
 * share data kept on the owl: the current and last perch points, the break counter, the eye
 * direction and the voar component. Start must run first, because it checks the references and
 * creates the sleeping state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds the inspector settings and the shared data that the nested state classes read and change
/// through their _passaro reference.
/// </summary>
public class Coruja : ISensorObserver
{
    /// <summary>
    /// The integer values start at 1 and SetAnimatorState sends them to the animator's "est"
    /// parameter, so dormindo is 1 and puxando is 7. Reordering or inserting members changes the
    /// numbers the animator sees.
    /// </summary>
    public enum PassaroEstado
    {
        dormindo = 1,
        acordando,
        parado,
        voando,
        voandoAlerta,
        pousado,
        puxando
    }

    #region Configuracoes Inspector
    /// <summary>
    /// Written by most state constructors. The flying states pass it straight to SetAnimatorState
    /// after setting it.
    /// </summary>
    public PassaroEstado estado = PassaroEstado.dormindo;
    public Voar voar;
    public GameObject pontoDeApoio;
    public Collider2D patasCollider;
    public DistanceJoint2D jointPousar;
    public Animator animator;
    public KeepAngleBetween keepAngleBehavior;
    public BreakableByImpact breakable;
    public GameObject effectZZZ;
    /// <summary>
    /// Used twice when asleep: as the largest distance a playing sound can wake the owl from, and
    /// as the limit for volume multiplied by distance.
    /// </summary>
    public float minDistanceToWakeUp = 10.1f;
    /// <summary>
    /// Real-time seconds EstadoAcordando waits before switching to EstadoParado.
    /// </summary>
    public float wakingUpInterval = 2f;
    /// <summary>
    /// Seconds the owl stays on a breakable perch, counted from entering EstadoPousado or
    /// EstadoPuxando, before it breaks the perch.
    /// </summary>
    public float quebrarApos = 2f;
    /// <summary>
    /// Threshold for mass times relative collision speed. Above it, a perched or pulling owl takes
    /// off.
    /// </summary>
    public float impactResistence = 500f;
    /// <summary>
    /// Body speed above which EstadoPousado and EstadoPuxando switch to flying on their next
    /// Update.
    /// </summary>
    public float maxVelocityPousado = 15f;
    /// <summary>
    /// Multiplied by the owl's own mass to give CargaSuportada. When the cargo's weight can't be
    /// read, it is also used directly as the load ratio while flying with cargo.
    /// </summary>
    public float capacidadeDeCarga = 0.5f;
    /// <summary>
    /// Minimum real-time seconds between two force pulses in EstadoPuxando.
    /// </summary>
    public float tempoEntrePuxoes = 0.75f;

    public GameObject olho_d, olho_e;
    /// <summary>
    /// Offsets added to the owl's position to pick where it flies with cargo. One entry is picked
    /// at random. When the list is empty, the offset is (0, 2).
    /// </summary>
    public List<Vector2> carregarParaDirecao = new List<Vector2>();
    [HideInInspector]
    public Vector2 eyesDirection = new Vector2(0, 0);
    [HideInInspector]
    public bool eyesLooking = false;
    /// <summary>
    /// Rest positions of the eyes, captured in Start. The eyes return to them whenever eyesLooking
    /// is false.
    /// </summary>
    private Vector3 centroOlho_d = new Vector3(0, 0, 0);
    private Vector3 centroOlho_e = new Vector3(0, 0, 0);
    /// <summary>
    /// Reused every frame by Update instead of creating new vectors.
    /// </summary>
    private Vector3 novaPosOlho_d = new Vector3(0, 0, 0);
    private Vector3 novaPosOlho_e = new Vector3(0, 0, 0);
    private Vector2 eyesDirectionFinal = new Vector2(0, 0);
    #endregion


    /// <summary>
    /// World position of the support point. The flying states use it, not the transform, as the
    /// owl's reference position for aiming and snapping.
    /// </summary>
    public Vector3 PontoDeApoio
    {
        get
        {
            return pontoDeApoio.transform.position;
        }
    }

    /// <summary>
    /// The perch point the owl is aiming at or holding. Null means no target. It is chosen by
    /// DecideTrocarDeEliponto and set back to null when the point breaks, when it leaves the sensor
    /// at a distance over 8, after a break, and when cargo is released.
    /// </summary>
    public ElipontoPassaro _elipontoAtual;
    [HideInInspector]
    public ElipontoPassaro ultimoElipontoPousado;

    public bool EstaMirandoUmEliponto
    {
        get
        {
            return _elipontoAtual != null;
        }
    }

    public bool EstaMirandoUmElipontoESTATICO
    {
        get
        {
            return (_elipontoAtual != null && _elipontoAtual.type == ElipontoPassaro.ElipontoType.ESTATICO);
        }
    }

    private Vector2 pontoDeInteresseRecalc = new Vector2(0, 0);
    /// <summary>
    /// Returns the current perch point's world hold position, or the flight target when there is
    /// none. The shared vector is a struct, so callers get a copy.
    /// </summary>
    public Vector2 PontoDeInteresse
    {
        get
        {
            if (_elipontoAtual != null)
            {
                Vector3 pSword = _elipontoAtual.PontoSegurarWorld;
                pontoDeInteresseRecalc.Set(pSword.x, pSword.y);
                return pontoDeInteresseRecalc;
            }
            return voar.targetPos;
        }
    }

    /// <summary>
    /// True only when the object is the GameObject of the current perch point. It is false whenever
    /// there is no target.
    /// </summary>
    public bool EsteEhOPontoDePousoDesejado(GameObject objeto)
    {
        if (_elipontoAtual != null)
        {
            return objeto == _elipontoAtual.gameObject;
        }
        return false;
    }

    /// <summary>
    /// For example, a body mass of 2 with capacidadeDeCarga 0.5 supports a load of 1.
    /// </summary>
    public float CargaSuportada
    {
        get
        {
            return body2D.mass * capacidadeDeCarga;
        }
    }

    #region Configuracoes de quebrar ao balancar
    /// <summary>
    /// quebrarAoPousar turns breaking on. quebrarQtde caps how many perches this owl breaks. With
    /// quebrarQtde 0, nothing is ever broken.
    /// </summary>
    public bool quebrarAoPousar = false;
    public int quebrarQtde = 0;
    [HideInInspector]
    public int quebrarContador = 0;
    #endregion debug

    /// <summary>
    /// Lets the break logic run even on perch points whose IsCarPart is true.
    /// </summary>
    public bool breakCar = false;

    #region debug
    /// <summary>
    /// Only checked in Start, which hides this object and clears the reference.
    /// </summary>
    public GameObject DEBUG_TARGET_POSITION;
    #endregion debug

    protected override void Awake()
    {
        base.Awake();
        
        
    }

    /// <summary>
    /// Each missing reference throws a UnityException that names the field. No state is created in
    /// that case, and _state stays null, which every forwarding method below dereferences.
    /// </summary>
    void Start()
    {
        if (null == jointPousar)
            throw new UnityException("Setar o [jointPousar] no [Coruja]");
        if (null == pontoDeApoio)
            throw new UnityException("Setar o [pontoDeApoio] no [Coruja]");
        if (null == voar)
            throw new UnityException("Setar o [voar] no [Coruja]");
        if (null == patasCollider)
            throw new UnityException("Setar o [patasCollider] no [Coruja]");
        if (null == animator)
            throw new UnityException("Setar o [animator] no [Coruja]");
        if (null == keepAngleBehavior)
            throw new UnityException("Setar o [keepAngleBehavior] no [Coruja]");
        if (null == breakable)
            throw new UnityException("Setar o [breakable] no [Coruja]");
        if (null == effectZZZ)
            throw new UnityException("Setar o [effectZZZ] no [Coruja]");
        if (null == olho_d)
            throw new UnityException("Setar o [olho_d] no [Coruja]");
        if (null == olho_e)
            throw new UnityException("Setar o [olho_e] no [Coruja]");

        // Captured here, before any state moves the eyes, so these values are the true rest
        // positions.
        centroOlho_d = olho_d.transform.localPosition;
        centroOlho_e = olho_e.transform.localPosition;


        effectZZZ.SetActive(false);
        animator.enabled = true;
        // The EstadoDormindo constructor turns effectZZZ back on and disables breakable and
        // keepAngleBehavior.
        _state = new EstadoDormindo(this);

        // The debug marker is hidden and the reference dropped, so the object stays inactive at
        // runtime.
        if (null != DEBUG_TARGET_POSITION)
        {
            DEBUG_TARGET_POSITION.SetActive(false);
            DEBUG_TARGET_POSITION = null;
        }
    }

    #region State Behaviours
    /// <summary>
    /// Replaced from inside state methods. The old object is discarded, so timers and per-state
    /// fields restart with each new state, even when the type is the same.
    /// </summary>
    private IEstado _state;

    /// <summary>
    /// Runs the state first, so any eye direction a state sets this frame is applied in the same
    /// frame.
    /// </summary>
    void Update()
    {
        _state.Update();

        if (eyesLooking)
        {
            // The horizontal offset is scaled more than the vertical one. For example,
            // eyesDirection (1, 0) moves both eyes 0.051 right, and (0, 1) moves them 0.01 up.
            eyesDirectionFinal.Set(eyesDirection.x * 0.051f, eyesDirection.y * 0.01f); //hardcoded for limit eye positions

            novaPosOlho_d.Set(centroOlho_d.x + eyesDirectionFinal.x, centroOlho_d.y + eyesDirectionFinal.y, centroOlho_d.z);
            novaPosOlho_e.Set(centroOlho_e.x + eyesDirectionFinal.x, centroOlho_e.y + eyesDirectionFinal.y, centroOlho_e.z);
            olho_d.transform.localPosition = novaPosOlho_d;
            olho_e.transform.localPosition = novaPosOlho_e;
        }
        else
        {
            // Rewritten every frame while not looking, so the eyes snap back as soon as a state
            // clears eyesLooking.
            olho_d.transform.localPosition = centroOlho_d;
            olho_e.transform.localPosition = centroOlho_e;
        }
    }

    #region Escolha de eliponto
    /// <summary>
    /// The point's nivelPreferencia also serves as its attraction radius. For example, with
    /// preference 5 a point 4 units away counts as near and one 6 units away does not.
    /// </summary>
    private bool IsElipontoPerto(ElipontoPassaro checkEliponto)
    {
        float distancia = Vector3.Distance(checkEliponto.gameObject.transform.position, gameObject.transform.position);
        return distancia <= checkEliponto.nivelPreferencia;
    }

    /// <summary>
    /// Returns true only when _elipontoAtual was actually replaced. Callers use that to start
    /// flying or to re-aim. Broken points are rejected before any other check.
    /// </summary>
    protected bool DecideTrocarDeEliponto(ElipontoPassaro novoEliponto)
    {
        bool trocou = false;
        if (novoEliponto.IsBroken)
        {
            return false;
        }

        // With no current target, a point is taken only if it is inside its own preference radius.
        if (_elipontoAtual == null)
        {
            if (IsElipontoPerto(novoEliponto))
            {
                _elipontoAtual = novoEliponto;
                trocou = true;
            }
        }
        else if (novoEliponto != _elipontoAtual)
        {
            if (IsElipontoPerto(novoEliponto))
            {
                // Among near points, a higher preference wins outright, whatever the distance.
                if (novoEliponto.nivelPreferencia > _elipontoAtual.nivelPreferencia)
                {
                    _elipontoAtual = novoEliponto;
                    trocou = true;
                }
                else if (novoEliponto.nivelPreferencia.Equals(_elipontoAtual.nivelPreferencia))
                {
                    //mesma preferencia: fica com o mais proximo
                    float distanciaNovo = Vector3.Distance(gameObject.transform.position, novoEliponto.gameObject.transform.position);
                    float distanciaAtual = Vector3.Distance(gameObject.transform.position, _elipontoAtual.gameObject.transform.position);
                    if (distanciaNovo < distanciaAtual)
                    {
                        _elipontoAtual = novoEliponto;
                        trocou = true;
                    }
                }
            }
            else if (!IsElipontoPerto(_elipontoAtual) &&
                     Vector3.Distance(gameObject.transform.position, novoEliponto.gameObject.transform.position) < 3f * novoEliponto.nivelPreferencia)
            {
                _elipontoAtual = novoEliponto;
                trocou = true;
            }
        }
        return trocou;
    }
    #endregion

    #region Estado base e vazio de estados
    /// <summary>
    /// Estado base e vazio
    /// </summary>
    /// 
    public abstract class Estado : IEstado
    {
        #region State methods
        protected Coruja _passaro;

        public Estado(Coruja passaro)
        {
            _passaro = passaro;
        }

        public virtual void Dormir() { }
        public virtual void Acordar() { }
        public virtual void Voar() { }
        public virtual void Pousar() { }
        public virtual void Assustar() { }
        public virtual void Update() { }
        public virtual void VerificaObjetoNaArea(Collider2D other) { }
        public virtual void VerifIcaObjetoSaindoDaArea(Collider2D other) { }
        public virtual void EncostarEmAlgo(Collision2D collision) { }

        #endregion
    }

    /// <summary>
    /// Estado dormindo
    /// </summary>
    /// 
    public class EstadoDormindo : Estado
    {
        public EstadoDormindo(Coruja passaro)
            : base(passaro)
        {

            #region treat derivated objects rather than when were created
            _passaro.breakable.enabled = false;

            _passaro.keepAngleBehavior.enabled = false;
            _passaro.keepAngleBehavior.other = null;

            _passaro.SetAnimatorState(PassaroEstado.dormindo);
            _passaro.eyesLooking = false;

            _passaro.effectZZZ.SetActive(true);
            #endregion use derivated obj
        }

        /// <summary>
        /// Hides the sleep effect before switching, since the waking state doesn't touch it.
        /// </summary>
        public override void Acordar()
        {
            _passaro.effectZZZ.SetActive(false);
            _passaro._state = new EstadoAcordando(_passaro);
        }

        public override void Voar()
        {
            _passaro.effectZZZ.SetActive(false);
            _passaro._state = new EstadoVoando(_passaro);
        }

        /// <summary>
        /// Only objects with a playing, non-silent AudioSource can wake the owl. The source must be
        /// closer than minDistanceToWakeUp and its volume times distance must also be under that
        /// value. For example, with a limit of 10.1, a source at volume 0.5 and 8 units away gives
        /// 4 and wakes the owl.
        /// </summary>
        public override void VerificaObjetoNaArea(Collider2D other)
        {
            //obtem o audiosource do objeto caso exista
            AudioSource noise = other.gameObject.GetComponent<AudioSource>();
            if (noise != null && noise.isPlaying && noise.volume > 0.0f)
            {
                float distance = Vector3.Distance(other.gameObject.transform.position, _passaro.gameObject.transform.position);

                //o objeto esta a menos distancia permitida ?                
                if (distance < _passaro.minDistanceToWakeUp)
                {
                    float approximatedVolumeDistanced = noise.volume * distance;
                    //calcula o nivel volume*distancia x minimo volume*distancia
                    bool acordarPaticos = approximatedVolumeDistanced < _passaro.minDistanceToWakeUp;
                    if (acordarPaticos)
                    {
                        DebugLog("CORUJA: O objeto [" + other.gameObject.name + "] acordou o passaro.");
                        Acordar();
                    }
                }
            }
        }

        /// <summary>
        /// Any collision while asleep skips waking and goes straight to flying, after firing the
        /// "alerta" trigger.
        /// </summary>
        public override void EncostarEmAlgo(Collision2D collision)
        {
            _passaro.SetAnimatorTrigger("alerta");
            Voar();
        }
    }

    /// <summary>
    /// Estado acordando
    /// </summary>
    public class EstadoAcordando : Estado
    {
        private float startTime;

        public EstadoAcordando(Coruja passaro)
            : base(passaro)
        {
            #region treat derivated objects rather than when were created
            _passaro.estado = Coruja.PassaroEstado.acordando;
            _passaro.SetAnimatorState(PassaroEstado.acordando);

            startTime = Time.realtimeSinceStartup;
            _passaro.eyesLooking = false;
            #endregion use derivated obj
        }

        float stateTime
        {
            get
            {
                return Time.realtimeSinceStartup - startTime;
            }
        }

        public override void Update()
        {
            // Returns while paused without shifting startTime, so real time spent paused still
            // counts toward the waking interval.
            if (GameFlags.IsPaused)
                return;

            // With wakingUpInterval 2, the owl becomes idle on the first unpaused frame more than
            // 2 real-time seconds after entering this state.
            if (stateTime > _passaro.wakingUpInterval)
            {
                _passaro._state = new EstadoParado(_passaro);
            }
        }

        public override void Dormir()
        {
            _passaro._state = new EstadoDormindo(_passaro);
        }

        public override void Voar()
        {
            _passaro._state = new EstadoVoando(_passaro);
        }

        public override void EncostarEmAlgo(Collision2D collision)
        {
            _passaro.SetAnimatorTrigger("alerta");
            Voar();
        }
    }

    /// <summary>
    /// Estado Parado
    /// </summary>
    public class EstadoParado : Estado
    {
        private float startime;
        /// <summary>
        /// Set before Dormir so the sleep check in Update can't fire twice on this object.
        /// </summary>
        private bool goingToSleep = false;

        #region state attributes
        /// <summary>
        /// Position captured on entry and forced back every unpaused frame, so physics can't move
        /// an idle owl.
        /// </summary>
        private Vector3 _keepPosition;
        #endregion state attributes

        #region state constants
        private float tempStateInterval = 10f;
        #endregion state constants

        public EstadoParado(Coruja passaro)
            : base(passaro)
        {
            #region treat derivated objects rather than when were created

            // Velocity and gravity are zeroed so the body doesn't drift or fall between the
            // position resets in Update.
            _passaro.body2D.velocity = new Vector2(0, 0);
            _passaro.body2D.gravityScale = 0;

            _keepPosition = _passaro.gameObject.transform.position;
            _passaro.estado = Coruja.PassaroEstado.parado;
            _passaro.SetAnimatorState(PassaroEstado.parado);
            _passaro.eyesLooking = false;
            _passaro.voar.enabled = false; //just in case


            #endregion use derivated obj

            startime = Time.realtimeSinceStartup;
        }

        public override void Dormir()
        {
            _passaro._state = new EstadoDormindo(_passaro);
        }

        public override void Voar()
        {
            _passaro._state = new EstadoVoando(_passaro);
        }

        public override void EncostarEmAlgo(Collision2D collision)
        {
            _passaro.SetAnimatorTrigger("alerta");
            Voar();
        }

        /// <summary>
        /// Ignores the point it already targets. For any other point, it flies only if
        /// DecideTrocarDeEliponto accepts the point as the new target.
        /// </summary>
        public override void VerificaObjetoNaArea(Collider2D other)
        {
            if (_passaro.EstaMirandoUmEliponto)
            {
                //nao faz nada, ja esta dentro de um EliPonto
                if (_passaro._elipontoAtual.gameObject == other.gameObject)
                {
                    return;
                }
            }

            //verifica se é um eliponto e se deve voar ou nao
            ElipontoPassaro eliPonto = GameFlags.GetEliponto(other.gameObject);
            if (null != eliPonto)
            {
                if (_passaro.DecideTrocarDeEliponto(eliPonto))
                {
                    Voar();
                }
            }
        }

        public override void Update()
        {
            if (goingToSleep == false)
            {
                if (GameFlags.IsPaused)
                {
                    // While the game is paused, the start time is pushed forward by the unscaled
                    // frame time, so the sleep countdown on realtimeSinceStartup does not run
                    // during the pause.
                    startime += Time.unscaledDeltaTime;
                    return;
                }

                if ((Time.realtimeSinceStartup - startime) > tempStateInterval)
                {
                    goingToSleep = true;
                    Dormir();
                }
            }

            // Paused frames return before this line, so the position is only enforced while the
            // game runs.
            _passaro.gameObject.transform.position = _keepPosition;
        }
    }

    /// <summary>
    /// Estado Voando
    /// </summary>
    public class EstadoVoando : Estado
    {
        /// <summary>
        /// Start of this flight, in real time. It gates joint landing for the first 2 seconds and
        /// the return to the last static point for 3 seconds.
        /// </summary>
        float startTimeFly;

        /// <summary>
        /// Passed by ref to GetCurrentTargetPointFor, so Update reads both buffers as that call
        /// leaves them.
        /// </summary>
        Vector2 _currentTargetOffset = new Vector2(0, 0);
        Vector3 _currentBirdPosition = new Vector3(0, 0, 0);

        /// <summary>
        /// Restores gravity, releases the landing joint, so any attached cargo is dropped, and
        /// turns off angle-keeping and breaking before flight control starts.
        /// </summary>
        public EstadoVoando(Coruja passaro)
            : base(passaro)
        {
            startTimeFly = Time.realtimeSinceStartup;

            _passaro.body2D.gravityScale = 1f;

            _passaro.jointPousar.enabled = false;
            _passaro.keepAngleBehavior.enabled = false;

            _passaro.breakable.enabled = false;

            #region set view angle and stop while looking 
            LookAtThis looking = _passaro.gameObject.GetComponent<LookAtThis>();
            if (null != looking)
            {
                looking.enabled = true;
            }
            // Clears the rotation that angle-keeping may have left while perched.
            _passaro.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            #endregion
            _passaro.voar.enabled = true;
            if (_passaro.EstaMirandoUmEliponto)
            {
                //redefine o angulo de voo
                RedirecionarVoo();
            }


            _passaro.estado = Coruja.PassaroEstado.voando;
            _passaro.SetAnimatorState(_passaro.estado);

            DebugLog("A Coruja iniciou voo");
        }

        /// <summary>
        /// Has an effect only when there is a target.
        /// </summary>
        public override void Pousar()
        {
            if (_passaro.EstaMirandoUmEliponto)
            {
                PousarNoElipontoAtual();
            }
        }

        /// <summary>
        /// Contacts in the first 2 seconds of a flight don't land the owl. Otherwise the joint
        /// hangs the owl from the point's hold anchor, and angle-keeping aligns it with the point.
        /// The new EstadoPousado reads _elipontoAtual in its constructor, so the target must still
        /// be set here.
        /// </summary>
        private void PousarNoElipontoAtual()
        {
            if ((Time.realtimeSinceStartup - startTimeFly) < 2.0f)
                return;

            ElipontoPassaro pousoEliPonto = _passaro._elipontoAtual;

            // pontoSegurar is given as the anchor on the perch point's own body, while
            // PontoSegurarWorld is used for world-space checks.
            _passaro.jointPousar.connectedBody = pousoEliPonto.body2D;
            _passaro.jointPousar.connectedAnchor = pousoEliPonto.pontoSegurar;
            _passaro.jointPousar.enabled = true;
            _passaro.voar.enabled = false;

            _passaro.keepAngleBehavior.angleOffset = pousoEliPonto.anguloSegurar;
            _passaro.keepAngleBehavior.other = pousoEliPonto.gameObject;
            _passaro.keepAngleBehavior.enabled = true;

            LookAtThis looking = _passaro.gameObject.GetComponent<LookAtThis>();
            if (null != looking)
            {
                looking.enabled = false;
            }

            _passaro.breakable.enabled = true;

            DebugLog("A Coruja esta pousando no :" + pousoEliPonto.gameObject.name);
            _passaro.SetAnimatorState(PassaroEstado.pousado);
            _passaro._state = new EstadoPousado(_passaro);
        }

        /// <summary>
        /// Aims flight control at the current perch point. The point decides the offset from the
        /// support point and whether voar should use it.
        /// </summary>
        private void RedirecionarVoo()
        {
            _currentBirdPosition = _passaro.PontoDeApoio;

            bool useTargetOffset;
            _passaro._elipontoAtual.GetCurrentTargetPointFor(ref _currentTargetOffset,
                                                                ref _currentBirdPosition,
                                                                out useTargetOffset);               
            _passaro.voar.SetTarget(_passaro._elipontoAtual.gameObject, _currentTargetOffset, useTargetOffset);
        }

        /// <summary>
        /// Runs only with a target, and re-aims every frame so moving points are followed.
        /// </summary>
        public override void Update()
        {
            if (_passaro._elipontoAtual != null)
            {
                ElipontoPassaro eliPonto = _passaro._elipontoAtual;
                RedirecionarVoo();

                if (eliPonto.type == ElipontoPassaro.ElipontoType.ESTATICO)
                {                    
                    // After leaving a static point, that same point is ignored for the first 3
                    // seconds of flight. Other static points are handled at once.
                    if (_passaro.ultimoElipontoPousado == null ||
                        eliPonto.gameObject != _passaro.ultimoElipontoPousado.gameObject ||
                        (Time.realtimeSinceStartup - startTimeFly) > 3f)
                    {
                        _passaro.voar.useTargetOffSet = false;

                        // The distance is measured from the support point's position as left by
                        // RedirecionarVoo, not from the transform.
                        if (Vector3.Distance(_currentBirdPosition, eliPonto.transform.position) < (eliPonto.maxDistanciaDoPontoPouso))
                        {
                            //descontar de onde a coruja esta volando
                            Vector3 forcaDestinoDelta = _passaro.gameObject.transform.position - _passaro.PontoDeApoio;
                            Vector3 forcaDestino = (eliPonto.transform.position + forcaDestinoDelta);
                            _passaro.gameObject.transform.position = forcaDestino;

                            _passaro.ultimoElipontoPousado = eliPonto;
                            // Static points are held by EstadoParado forcing the position, not by
                            // the joint, so no EstadoPousado break logic runs for them.
                            _passaro._state = new EstadoParado(_passaro);

                        }
                        else
                        {
                            // Until it is close enough, the owl looks toward the static point.
                            _passaro.eyesDirection = (eliPonto.transform.position - _passaro.gameObject.transform.position).normalized;
                            _passaro.eyesLooking = true;
                        }
                    }
                }
                else
                {
                    // Moving points keep the target offset, and the eyes follow the hold point.
                    _passaro.voar.useTargetOffSet = true;
                    _passaro.eyesDirection = (eliPonto.PontoSegurarWorld - _currentBirdPosition).normalized;
                    _passaro.eyesLooking = true;
                }
            }
        }

        /// <summary>
        /// Before considering new points, a broken current target is dropped and the owl is sent 2
        /// units above where it is now.
        /// </summary>
        public override void VerificaObjetoNaArea(Collider2D other)
        {
            if (_passaro._elipontoAtual != null)
            {
                //nao faz nada, ja esta dentro de um EliPonto
                if (other.gameObject == _passaro._elipontoAtual.gameObject)
                {
                    return;
                }
                if (_passaro._elipontoAtual.IsBroken)
                {
                    //sai do ponto se tiver quebrado :(
                    _passaro.voar.SetNoTarget();
                    _passaro._elipontoAtual = null;
                    _passaro.voar.SetTargetPosition(new Vector2(_passaro.gameObject.transform.position.x, _passaro.gameObject.transform.position.y + 2));
                }
            }

            //verifica se é um eliponto e se deve voar ou nao
            ElipontoPassaro eliPonto = GameFlags.GetEliponto(other.gameObject);
            if (null != eliPonto)
            {
                if (_passaro.DecideTrocarDeEliponto(eliPonto))
                {
                    // Re-aims immediately when the target changes instead of waiting for the next
                    // Update.
                    RedirecionarVoo();
                }

            }
        }

        /// <summary>
        /// Losing sensor contact drops the target only beyond 8 units. The owl then heads for the
        /// point's last position with no target object.
        /// </summary>
        public override void VerifIcaObjetoSaindoDaArea(Collider2D other)
        {
            if (_passaro._elipontoAtual != null &&
                other.gameObject == _passaro._elipontoAtual.gameObject &&
                Vector3.Distance(_passaro.gameObject.transform.position, _passaro._elipontoAtual.gameObject.transform.position) > 8.0f)
            {
                _passaro.voar.SetNoTarget();
                _passaro._elipontoAtual = null;
                _passaro.voar.SetTargetPosition(other.gameObject.transform.position);
            }
        }

        /// <summary>
        /// Only the first contact is checked. A joint landing needs the owl's feet collider to
        /// touch within maxDistanciaDoPontoPouso of the hold point. Touching the target with
        /// another collider does nothing, while hitting anything else only fires the alert.
        /// </summary>
        public override void EncostarEmAlgo(Collision2D collision)
        {
            if (_passaro.EsteEhOPontoDePousoDesejado(collision.gameObject))
            {
                ElipontoPassaro eliPonto = _passaro._elipontoAtual;
                ContactPoint2D contato = collision.contacts[0];

                //bate com a coruja
                if (contato.otherCollider == _passaro.patasCollider)
                {
                    Vector2 pSSegurar = (Vector2)(eliPonto.PontoSegurarWorld);

                    //bate no ponto de segurar!
                    if (Vector2.Distance(pSSegurar, contato.point) <= eliPonto.maxDistanciaDoPontoPouso)
                    {
                        Pousar();
                    }
                }
            }
            else
            {
                _passaro.SetAnimatorTrigger("alerta");
            }
        }
    }


    /// <summary>
    /// Estado Voando com Carga Estado da coruja quando esta voando com carga.
    /// </summary>
    public class EstadoVoandoComCarga : Estado
    {
        /// <summary>
        /// Real-time seconds the cargo is carried, with pauses excluded.
        /// </summary>
        public float tempoCarregando = 3.5f;
        private Vector2 _currentTargetOffset = new Vector2(0, 0);
        private Vector3 _currentBirdPosition = new Vector3(0, 0, 0);

        float startTimeFly;

        GameObject carga;

        float originalFlyForce;

        public EstadoVoandoComCarga(Coruja passaro)
            : base(passaro)
        {
            startTimeFly = Time.realtimeSinceStartup;

            _passaro.body2D.gravityScale = 1f; //restaura gravidade

            _passaro.keepAngleBehavior.enabled = false;

            //Calcula quanto a carga pesa para a coruja e ajusta a força
            carga = _passaro.jointPousar.connectedBody.gameObject;
            Rigidbody2D rg2 = carga.GetComponent<Rigidbody2D>();
            if (rg2 != null)
            {
                // The cargo's rotation is locked while carried and unlocked in SoltarACarga.
                rg2.fixedAngle = true;
            }


            _passaro.breakable.enabled = false;

            #region set view angle and stop while looking 
            LookAtThis looking = _passaro.gameObject.GetComponent<LookAtThis>();
            if (null != looking)
            {
                looking.enabled = true;
            }
            _passaro.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            #endregion

            originalFlyForce = _passaro.voar.flyForce;

            float cargaProporcao = 0f;
            if (rg2 != null && !rg2.isKinematic)
            {
                // Load ratio clamped to 0..1. For example, an owl mass of 2 with capacidadeDeCarga
                // 0.5 supports 1, so a cargo mass of 0.5 gives 0.5 and one of 3 gives 1.
                cargaProporcao = Mathf.InverseLerp(0f, _passaro.CargaSuportada, rg2.mass);
            }
            else
            {
                // A cargo with no body, or a kinematic one, can't be weighed, so capacidadeDeCarga
                // is used as the ratio.
                cargaProporcao = _passaro.capacidadeDeCarga;
            }

            // With ratio 0.5, flyForce 10 becomes 15. The original is saved in originalFlyForce
            // and restored on release.
            float bonusDeForca = 1f + cargaProporcao;
            _passaro.voar.flyForce = originalFlyForce * bonusDeForca;

            _passaro.voar.enabled = true;
            if (_passaro.EstaMirandoUmEliponto)
            {
                //redefine o angulo de voo
                RedirecionarVoo();
            }


            _passaro.estado = Coruja.PassaroEstado.voando;
            _passaro.SetAnimatorState(_passaro.estado);
            DebugLog("A Coruja iniciou voo - COM CARGA");
        }

        /// <summary>
        /// Empty, so the owl can't land while carrying.
        /// </summary>
        public override void Pousar()
        {
        }

        /// <summary>
        /// Called once, from the constructor, so the destination is fixed for the whole carry.
        /// Random.Range with int bounds excludes the upper bound, so every list index can be
        /// picked.
        /// </summary>
        private void RedirecionarVoo()
        {
            float offsX, offsY;
            if( _passaro.carregarParaDirecao.Count > 0 )
            {             
                int idx = UnityEngine.Random.Range( 0, _passaro.carregarParaDirecao.Count);            
                offsX = _passaro.carregarParaDirecao[ idx ].x;
                offsY = _passaro.carregarParaDirecao[ idx ].y;
            }
            else
            {
                offsX = 0;
                offsY = 2;
            }
         
            _passaro.voar.SetNoTarget();
            Vector3 destinoCoruja = _passaro.gameObject.transform.position + 
                            new Vector3(offsX, offsY, 0);
            _passaro.voar.SetTargetPosition( destinoCoruja );
        }


        /// <summary>
        /// Restores the cargo's rotation and the owl's flyForce, and clears the target. The new
        /// EstadoVoando disables jointPousar, and that is what drops the cargo.
        /// </summary>
        private void SoltarACarga()
        {
            Rigidbody2D rg2 = carga.GetComponent<Rigidbody2D>();
            if (rg2 != null)
            {
                rg2.fixedAngle = false;
            }

            _passaro.voar.flyForce = originalFlyForce;

            _passaro._elipontoAtual = null;
            _passaro._state = new EstadoVoando(_passaro);
        }

        /// <summary>
        /// While paused, startTimeFly is pushed forward so the carry time counts only unpaused real
        /// time.
        /// </summary>
        public override void Update()
        {
            if (GameFlags.IsPaused)
            {
                startTimeFly += Time.unscaledDeltaTime;
                return;
            }

            #region teste solta a carga
            if ((Time.realtimeSinceStartup - startTimeFly) > tempoCarregando )
            {
                SoltarACarga();
                return;
            }
            #endregion
        }

        /// <summary>
        /// Perch points are ignored while carrying, in both sensor handlers.
        /// </summary>
        public override void VerificaObjetoNaArea(Collider2D other)
        {
        }

        public override void VerifIcaObjetoSaindoDaArea(Collider2D other)
        {
        }

        public override void EncostarEmAlgo(Collision2D collision)
        {
            _passaro.SetAnimatorTrigger("alerta");
        }
    }

    /// <summary>
    /// Estado pousado
    /// </summary>
    public class EstadoPousado : Estado
    {
        private float startime;
        /// <summary>
        /// Zero means no break has happened yet. Otherwise it holds the real time of the break, and
        /// the owl leaves 0.6 seconds later.
        /// </summary>
        private float breaktime;
        private Vector3 _keepPositionIfStaticPoint;

        public EstadoPousado(Coruja passaro)
            : base(passaro)
        {
            startime = Time.realtimeSinceStartup;
            breaktime = 0.0f;


            passaro.estado = Coruja.PassaroEstado.pousado;
            _passaro.eyesLooking = false;
            // Requires _elipontoAtual to be set. The constructor also reads its type.
            _passaro.ultimoElipontoPousado = _passaro._elipontoAtual;

            // The saved position is filled only for static points, and Update only uses it then.
            if (_passaro._elipontoAtual.type == ElipontoPassaro.ElipontoType.ESTATICO)
            {
                _keepPositionIfStaticPoint = _passaro.gameObject.transform.position;
            }

        }

        public override void Dormir()
        {
            _passaro._state = new EstadoDormindo(_passaro);
        }

        public override void Voar()
        {
            _passaro._state = new EstadoVoando(_passaro);
        }

        public override void VerificaObjetoNaArea(Collider2D other)
        {
            if (_passaro._elipontoAtual != null)
            {
                //nao faz nada, ja esta dentro de um EliPonto
                if (other.gameObject == _passaro._elipontoAtual.gameObject)
                {
                    return;
                }
            }

            //verifica se é um eliponto e se deve voar ou nao
            ElipontoPassaro eliPonto = GameFlags.GetEliponto(other.gameObject);
            if (null != eliPonto)
            {
                if (_passaro.DecideTrocarDeEliponto(eliPonto))
                {
                    Voar();
                }
            }
        }

        /// <summary>
        /// On a moving perch, any hit over impactResistence makes the owl fly. For example, mass 2
        /// at relative speed 300 gives 600, which is over 500. When the hit body isn't dynamic, the
        /// check uses its body's mass if rigid is set, or else the owl's own mass.
        /// </summary>
        public override void EncostarEmAlgo(Collision2D collision)
        {
            _passaro.SetAnimatorTrigger("alerta");

            if (_passaro._elipontoAtual.type == ElipontoPassaro.ElipontoType.DINAMICO)
            {
                Rigidbody2D rigid;
                if (collision.gameObject.IsDinamic2D(out rigid))
                {
                    if ((rigid.mass * collision.relativeVelocity.magnitude) > _passaro.impactResistence)
                    {
                        Voar();
                    }
                }
                else
                {
                    float rMass;
                    if (rigid != null)
                    {
                        rMass = rigid.mass;
                    }
                    else
                    {
                        rMass = _passaro.body2D.mass;
                    }

                    if ((rMass * collision.relativeVelocity.magnitude) > _passaro.impactResistence)
                    {
                        Voar();
                    }
                }
            }
            else
            {
                // On a static perch only dynamic bodies count. A weaker hit just stops the owl's
                // own velocity.
                Rigidbody2D rigid;
                // Se bateu em algo dinamico (o chão não entra aqui)
                if (collision.gameObject.IsDinamic2D(out rigid))
                {
                    if ((rigid.mass * collision.relativeVelocity.magnitude) > _passaro.impactResistence)
                    {
                        Voar();
                    }
                    else
                    {
                        _passaro.body2D.velocity = new Vector2(0, 0);
                    }
                }


            }
        }

        /// <summary>
        /// Checks speed first. When the owl is moving too fast, it flies and none of the break
        /// logic runs that frame.
        /// </summary>
        public override void Update()
        {
            if (_passaro.body2D.velocity.magnitude > _passaro.maxVelocityPousado)
            {
                Voar();
            }
            else
            {
                #region Quebrar por impacto
                // Perches that are car parts are only broken when breakCar is set.
                if (_passaro._elipontoAtual.IsCarPart == false || _passaro.breakCar)
                {
                    if (true == _passaro.quebrarAoPousar && _passaro.quebrarContador < _passaro.quebrarQtde)
                    {
                        // Until a break has happened, the owl either starts pulling or waits
                        // quebrarApos seconds and breaks the point directly.
                        if (0 == breaktime)
                        {
                            // Points marked quebrarPuxando hand off to EstadoPuxando on the first
                            // unpaused frame that gets here. That state does its own timing and
                            // breaking.
                            if (_passaro._elipontoAtual.quebrarPuxando)
                            {
                                //variar voo 
                                _passaro._state = new EstadoPuxando(_passaro);
                            }
                            else
                            {

                                if ((Time.realtimeSinceStartup - startime) > _passaro.quebrarApos)
                                {
                                    //quebra o eliponto
                                    BreakableBase breakableEliponto = _passaro._elipontoAtual.breakable;
                                    if ((null != breakableEliponto) && (false == breakableEliponto.IsBroken))
                                    {
                                        // Breaking is requested through the breakNow flag. The
                                        // point is counted against quebrarQtde and removed from
                                        // GameFlags, but _elipontoAtual stays set until the owl
                                        // leaves.
                                        breakableEliponto.breakNow = true;
                                        _passaro.quebrarContador = _passaro.quebrarContador + 1;
                                        breaktime = Time.realtimeSinceStartup;

                                        GameFlags.RemoveEliponto(_passaro._elipontoAtual);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //estao no ar aguarda 0.6s
                            if ((Time.realtimeSinceStartup - breaktime) > 0.600f)
                            {
                                //esta indo embora!
                                breaktime = 0.0f;

                                _passaro.voar.SetNoTarget();
                                _passaro._elipontoAtual = null;
                                _passaro.voar.SetTargetPosition(new Vector2(_passaro.gameObject.transform.position.x, _passaro.gameObject.transform.position.y + 2));
                                Voar();
                            }
                        }
                    }
                }
                #endregion
            }

            //force keep position ponto estatico
            if (null != _passaro._elipontoAtual && _passaro._elipontoAtual.type == ElipontoPassaro.ElipontoType.ESTATICO)
            {
                _passaro.gameObject.transform.position = _keepPositionIfStaticPoint;
            }
        }

    }

    /// <summary>
    /// Pulling: while hanging from a perch point, the owl pushes along its own up direction in
    /// timed pulses. After quebrarApos seconds it breaks the point and flies off carrying it.
    /// </summary>
    public class EstadoPuxando : Estado
    {
        private float startime;
        /// <summary>
        /// Extra pull force, computed once on entry from the point's mass.
        /// </summary>
        private float addFlyForce;

        private float ultimoPuxao;

        /// <summary>
        /// Local up. It is turned into world space on each pull, so the push follows the owl's
        /// current rotation.
        /// </summary>
        private Vector3 direcaoDaPuxadaLocal = new Vector3(0f, 1f, 0f);
        private Vector3 direcaoDaPuxadaWorld;
        private Vector2 forcaDaPuxada = new Vector2(0f, 0f);

        public EstadoPuxando(Coruja passaro)
            : base(passaro)
        {
            startime = Time.realtimeSinceStartup;
            ultimoPuxao = Time.realtimeSinceStartup;

            passaro.estado = Coruja.PassaroEstado.puxando;
            _passaro.eyesLooking = true;
            _passaro.SetAnimatorState(PassaroEstado.puxando);
            CalculaForca();
        }

        /// <summary>
        /// Ratio of the point's mass to CargaSuportada, clamped to 0..1 and multiplied by flyForce.
        /// For example, with a supported load of 1, a point mass of 0.25 and flyForce 10,
        /// addFlyForce is 2.5. A kinematic point, or one with no body, uses ratio 1, so addFlyForce
        /// equals flyForce.
        /// </summary>
        void CalculaForca()
        {
            //proporção com o que a coruja esta puxando.. qnt a coruja puxa em relacao a capacidadeCoruja
            float cargaProporcao = 0f;
            if (_passaro._elipontoAtual.body2D != null && !_passaro._elipontoAtual.body2D.isKinematic)
            {
                float massaDoPeso = _passaro._elipontoAtual.body2D.mass;
                cargaProporcao = Mathf.InverseLerp(0f, _passaro.CargaSuportada, massaDoPeso);
            }
            else //não podendo calcular o peso - considera valor estático
            {
                cargaProporcao = 1.0f;
            }
            addFlyForce = cargaProporcao * _passaro.voar.flyForce;
        }

        public override void Voar()
        {
            _passaro._state = new EstadoVoando(_passaro);
        }

        public void VoarComACarga()
        {
            _passaro._state = new EstadoVoandoComCarga(_passaro);
        }

        public override void VerificaObjetoNaArea(Collider2D other)
        {
            if (_passaro._elipontoAtual != null)
            {
                //nao faz nada, ja esta dentro de um EliPonto
                if (other.gameObject == _passaro._elipontoAtual.gameObject)
                {
                    return;
                }
            }

            //verifica se é um eliponto e se deve voar ou nao
            ElipontoPassaro eliPonto = GameFlags.GetEliponto(other.gameObject);
            if (null != eliPonto)
            {
                if (_passaro.DecideTrocarDeEliponto(eliPonto))
                {
                    Voar();
                }
            }
        }

        /// <summary>
        /// Like the perched handler for moving points, except that a non-dynamic hit always uses
        /// the owl's own mass. Hits on static perches never make it fly.
        /// </summary>
        public override void EncostarEmAlgo(Collision2D collision)
        {
            _passaro.SetAnimatorTrigger("alerta");
            if (_passaro._elipontoAtual.type == ElipontoPassaro.ElipontoType.DINAMICO)
            {
                Rigidbody2D rigid;
                if (collision.gameObject.IsDinamic2D(out rigid))
                {
                    if ((rigid.mass * collision.relativeVelocity.magnitude) > _passaro.impactResistence)
                    {
                        Voar();
                    }
                }
                else
                {
                    if ((_passaro.body2D.mass * collision.relativeVelocity.magnitude) > _passaro.impactResistence)
                    {
                        Voar();
                    }
                }
            }
        }

        /// <summary>
        /// Pulls before checking for a break, so a pulse can fire on the same frame the point
        /// breaks.
        /// </summary>
        public override void Update()
        {
            if (_passaro.body2D.velocity.magnitude > _passaro.maxVelocityPousado)
            {
                Voar();
            }
            else
            {
                VerificarEPuxar();
                #region Quebrar por impacto
                if (_passaro._elipontoAtual.IsCarPart == false || _passaro.breakCar)
                {
                    if (true == _passaro.quebrarAoPousar && _passaro.quebrarContador < _passaro.quebrarQtde)
                    {
                        // Timed from entering this state, with paused time included, since only
                        // the pull timer is shifted during pauses.
                        if ((Time.realtimeSinceStartup - startime) > _passaro.quebrarApos)
                        {
                            //quebra o eliponto
                            BreakableBase breakableEliponto = _passaro._elipontoAtual.breakable;
                            if ((null != breakableEliponto) && (false == breakableEliponto.IsBroken))
                            {
                                breakableEliponto.breakNow = true;
                                _passaro.quebrarContador = _passaro.quebrarContador + 1;

                                GameFlags.RemoveEliponto(_passaro._elipontoAtual);

                                // Switching to cargo flight right after the break keeps the joint
                                // connected to the broken point.
                                VoarComACarga();
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// While paused, the last-pull time is shifted so pauses don't trigger a pulse on resume.
        /// Otherwise at most one pulse fires per tempoEntrePuxoes. For example, with flyForce 10
        /// and addFlyForce 2.5, each pulse pushes 12.5 along the owl's up direction. Assigning the
        /// Vector3 to the Vector2 drops z.
        /// </summary>
        private void VerificarEPuxar()
        {
            if (GameFlags.IsPaused)
            {
                ultimoPuxao += Time.unscaledDeltaTime;
                return;
            }
            if (Time.realtimeSinceStartup - ultimoPuxao >= _passaro.tempoEntrePuxoes)
            {
                ultimoPuxao = Time.realtimeSinceStartup;
                direcaoDaPuxadaWorld = _passaro.gameObject.transform.TransformDirection(direcaoDaPuxadaLocal);
                forcaDaPuxada = direcaoDaPuxadaWorld * (_passaro.voar.flyForce + addFlyForce);
                _passaro.body2D.AddForce(forcaDaPuxada);
            }
        }

    }

    #endregion

    /// <summary>
    /// Every event Coruja forwards to its current state goes through this interface.
    /// </summary>
    public interface IEstado
    {
        void Dormir();
        void Acordar();
        void Voar();
        void Pousar();
        void Assustar();
        void Update();
        void VerificaObjetoNaArea(Collider2D other);
        void VerifIcaObjetoSaindoDaArea(Collider2D other);
        void EncostarEmAlgo(Collision2D collision);
    }
    #endregion


    #region ISensorObserver

    /// <summary>
    /// Enter and Stay both use the same handler, so a perch point sitting in the sensor is
    /// re-evaluated on every physics step as distances change.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D other)
    {
        _state.VerificaObjetoNaArea(other);
    }

    public override void OnTriggerStay2D(Collider2D other)
    {
        _state.VerificaObjetoNaArea(other);
    }

    public override void OnTriggerExit2D(Collider2D other)
    {
        _state.VerifIcaObjetoSaindoDaArea(other);
    }

    /// <summary>
    /// Forwards every collision. The state decides whether it means take-off, landing or only an
    /// alert.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        _state.EncostarEmAlgo(collision);
    }

    #endregion

    #region Voar
    /// <summary>
    /// Public entry point. What it does depends on the state: EstadoVoando and EstadoVoandoComCarga
    /// inherit the empty base version, so the call does nothing there.
    /// </summary>
    public void Voar()
    {
        _state.Voar();
    }
    #endregion

    #region Animator Helpers

    /// <summary>
    /// Sends the enum's integer value. For example, PassaroEstado.pousado sets "est" to 6.
    /// </summary>
    public void SetAnimatorState(PassaroEstado estadoDoAnimator)
    {
        int animatorIntState = (int)estadoDoAnimator;
        animator.SetInteger("est", animatorIntState);
        DebugLog("CORUJA ANIMATOR SET " + animatorIntState);
    }

    /// <summary>
    /// The states fire only the "alerta" trigger, on collisions.
    /// </summary>
    public void SetAnimatorTrigger(string valor)
    {
        animator.SetTrigger(valor);
        DebugLog("CORUJA ANIMATOR TRIGGER " + valor);
    }

    #endregion

    public static bool debugMessages = false;
    public static void DebugLog(string msg)
    {
    }
}
