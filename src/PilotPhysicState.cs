/*
 * Switches a pilot's limb physics between four states to keep the pilot near the vehicle seat.
 * Awake creates one object per state and starts in WithoutVehicle. Update forwards each frame to
 * the current state. Each state counts its own time and, at its check interval, measures the
 * distance from the sit point to the seat and calls SetState. Relaxed and WaitALittle release the
 * arm and leg springs, TryingBackToPosition switches them on, and losing the vehicle returns to
 * WithoutVehicle.
 */
using UnityEngine;

public class PilotPhysicState : MonoBehaviour
{
    [Tooltip("Para debug apenas")]
    public string currentStatus;

    public Pilot pilot;
    public SpringJoint2D armSpring;
    public SpringJoint2D legSpring;
    public Collider2D legCollider;
    public SpringJoint2D leg2Spring;
    public Collider2D leg2Collider;
    public bool disableLegColliderToSit;

    #region interfaces comportamento Estados

    /// <summary>
    /// Contract for each state object. AssumeState runs on entry, Update runs every frame, and
    /// cumTimeInState holds the seconds since entry or since the last check.
    /// </summary>
    public interface IPilotPhysicState
    {
        string DebugName { get; }

        void AssumeState();
        void Update();

        float cumTimeInState { get; set; }
    }

    /// <summary>
    /// Assigned only inside SetState, so AssumeState runs every time a state is entered.
    /// </summary>
    private IPilotPhysicState _state;

    /// <summary>
    /// Each state object is built once and reused on every return. Its timer is cleared by
    /// AssumeState, not by creating a new object.
    /// </summary>
    protected IPilotPhysicState _stateRelaxed;
    protected IPilotPhysicState _stateWaitALittle;
    protected IPilotPhysicState _stateTryingBackToPosition;
    protected IPilotPhysicState _stateWithoutVehicle;

    #endregion

    /// <summary>
    /// Inicializa as variaveis de estado
    /// </summary>
    private void InicializaEstados()
    {
        _stateRelaxed = new PhysicStateRelaxed(this);
        _stateWaitALittle = new PhysicStateWaitALittle(this);
        _stateTryingBackToPosition = new PhysicStateTryingBackToPosition(this);
        _stateWithoutVehicle = new PhysicStateWithoutVehicle(this);

        SetState(_stateWithoutVehicle);
    }

    /// <summary>
    /// Responsavel por todas as interaccoes necessarias ao realizar troca de estado
    /// </summary>
    /// <param name="newState"> novo estado. em forma de interface!</param>
    protected void SetState(IPilotPhysicState newState)
    {
        // There is no exit step, so the entering state alone must set every spring and collider it
        // relies on. Entering the state that is already current is allowed and restarts its timer.
        _state = newState;
        _state.AssumeState();

        // apenas para debug
        currentStatus = _state.DebugName;
    }

    private void Awake()
    {
        // States are built in Awake, before any Update, so _state is set when Update first
        // forwards to it.
        InicializaEstados();
    }

    /// <summary>
    /// Enters Relaxed from any state. This releases the limbs, and the first distance check comes
    /// checkIntervalOnRelax seconds later.
    /// </summary>
    public void OnStargHoldingVehicle()
    {
        SetState(_stateRelaxed);
    }

    public float currentDistanceFromSit = 0;
    [Tooltip("Quando sentado, de quanto em quanto tempo verifica a posicao do personagem")]
    public float checkIntervalOnRelax = 2;
    [Tooltip("Uma vez que detectou a mudança de posicao do personagem, espera por este tempo para reagir e tentar voltar ao acento")]
    public float checkIntervalOnWaitALittle = 4;
    [Tooltip("Enquanto tenta voltar para o acento.. este sera o intervalo de verificacoes para saber se conseguiu sentar novamente")]
    public float checkIntervalOnTryingSit = 0.5f;
    /// <summary>
    /// Two thresholds. Relaxed leaves only above 1.2, but TryingSit counts as seated only below
    /// 0.5. For example, a pilot at 0.8 after TryingSit goes to WaitALittle, and then, being under
    /// 1.2, returns to Relaxed.
    /// </summary>
    public float sitMaxDistance = 1.2f;
    public float sitMinDistance = 0.5f;

    protected void CalculateCurrentSitDistanceFromPilot()
    {
        // World distance between the pilot's sit point and the seat. It needs pilot.vehicle to be
        // non-null, and every caller checks this first.
        currentDistanceFromSit = (pilot.sitPointReference.transform.position - pilot.vehicle.getAcentoWorldPosition()).magnitude;
    }

    private void Update()
    {
        _state.Update();
    }

    #region Physic State Abstracts

    /// <summary>
    /// Base para os comportamentos de estados do personagem piloto para física dos membros
    /// </summary>
    public abstract class PhysicState : IPilotPhysicState
    {
        public PhysicState(PilotPhysicState context)
        {
            this._context = context;
        }

        protected PilotPhysicState _context;

        /// <summary>
        /// Seconds since entry or the last periodic check. ResetTime zeroes it at each check, so
        /// checks repeat at the state's interval.
        /// </summary>
        public float cumTimeInState { get; set; }

        protected void ResetTime()
        {
            cumTimeInState = 0.0f;
        }

        #region mecanismos para troca de estados

        public virtual string DebugName
        {
            get { return "undefined"; }
        }

        public virtual void AssumeState()
        {
            cumTimeInState = 0.0f;
        }

        public virtual void Update()
        {
            // Uses scaled deltaTime, so state timers stop while timeScale is zero.
            cumTimeInState += Time.deltaTime;
        }

        #endregion

        #region metodos de acoe uteis

        /// <summary>
        /// Releases the limbs by turning the springs off. When disableLegColliderToSit is set, it
        /// also switches the leg colliders back on, undoing what TryingSit switched off. The second
        /// leg is optional and is skipped when null.
        /// </summary>
        protected void MembrosSoltos()
        {
            _context.armSpring.enabled = false;
            _context.legSpring.enabled = false;
            if (null != _context.leg2Spring)
            {
                _context.leg2Spring.enabled = false;
            }
            if (_context.disableLegColliderToSit)
            {
                _context.legCollider.enabled = true;
                if (null != _context.leg2Collider)
                {
                    _context.leg2Collider.enabled = true;
                }
            }
        }

        /// <summary>
        /// Switches the springs on so they pull the limbs toward their anchors. The colliders are
        /// left to the caller.
        /// </summary>
        protected void MembrosContraindo()
        {
            _context.armSpring.enabled = true;
            _context.legSpring.enabled = true;
            if (null != _context.leg2Spring)
            {
                _context.leg2Spring.enabled = true;
            }
        }

        #endregion
    }

    #endregion

    #region Physic Behaviours
    /// <summary>
    /// Nada de fisica para os membros alem da gravidade
    /// </summary>
    public class PhysicStateWithoutVehicle : PhysicState
    {
        public PhysicStateWithoutVehicle(PilotPhysicState context)
            : base(context)
        {
        }

        public override string DebugName
        {
            get { return "WhithoutVehicle"; }
        }

        public override void AssumeState()
        {
            base.AssumeState();
            MembrosSoltos();
        }
    }

    /// <summary>
    /// Estado Padrão quando o personagem esta em repouso
    /// </summary>
    public class PhysicStateRelaxed : PhysicState
    {
        public PhysicStateRelaxed(PilotPhysicState context)
            : base(context)
        {
        }

        public override string DebugName
        {
            get { return "Relaxed"; }
        }

        public override void AssumeState()
        {
            base.AssumeState();
            MembrosSoltos();
        }
        public override void Update()
        {
            base.Update();

            // Example: with checkIntervalOnRelax at 2, the distance is sampled about every 2
            // seconds, and a reading of 1.5 is above 1.2, so the state moves to WaitALittle.
            if (cumTimeInState > _context.checkIntervalOnRelax)
            {
                ResetTime();
                if (_context.pilot.vehicle != null)
                {
                    _context.CalculateCurrentSitDistanceFromPilot();
                    if (_context.currentDistanceFromSit > _context.sitMaxDistance)
                    {
                        _context.SetState(_context._stateWaitALittle);
                    }
                }
                else
                {
                    _context.SetState(_context._stateWithoutVehicle);
                }
            }
        }
    }

    /// <summary>
    /// Estado aguardando um pouco para reagir e voltar ao acento
    /// </summary>
    public class PhysicStateWaitALittle : PhysicState
    {
        public PhysicStateWaitALittle(PilotPhysicState context)
            : base(context)
        {
        }

        public override string DebugName
        {
            get { return "WaitALittle"; }
        }

        public override void AssumeState()
        {
            base.AssumeState();
            MembrosSoltos();
        }

        public override void Update()
        {
            base.Update();

            // After the wait, a pilot still beyond sitMaxDistance gets the springs. One that
            // drifted back within it returns to Relaxed.
            if (cumTimeInState > _context.checkIntervalOnWaitALittle)
            {
                ResetTime();
                if (_context.pilot.vehicle != null)
                {
                    _context.CalculateCurrentSitDistanceFromPilot();
                    if (_context.currentDistanceFromSit > _context.sitMaxDistance)
                    {
                        _context.SetState(_context._stateTryingBackToPosition);
                    }
                    else
                    {
                        _context.SetState(_context._stateRelaxed);
                    }
                }
                else
                {
                    _context.SetState(_context._stateWithoutVehicle);
                }
            }
        }
    }

    /// <summary>
    /// Estado responsavel por tentar voltar ao acento
    /// </summary>
    public class PhysicStateTryingBackToPosition : PhysicState
    {
        public PhysicStateTryingBackToPosition(PilotPhysicState context)
            : base(context)
        {
        }

        public override string DebugName
        {
            get { return "TryingSit"; }
        }

        public override void AssumeState()
        {
            base.AssumeState();
            MembrosContraindo();
            // The leg colliders stay off while the springs pull. MembrosSoltos turns them on again
            // when a releasing state is entered.
            if (_context.disableLegColliderToSit)
            {
                _context.legCollider.enabled = false;
                if (null != _context.leg2Collider)
                {
                    _context.leg2Collider.enabled = false;
                }
            }
        }

        public override void Update()
        {
            base.Update();

            if (cumTimeInState > _context.checkIntervalOnTryingSit)
            {
                ResetTime();
                if (_context.pilot.vehicle != null)
                {
                    _context.CalculateCurrentSitDistanceFromPilot();
                    // Only a distance under the stricter sitMinDistance counts as seated.
                    // Otherwise the springs switch off in WaitALittle before the next attempt.
                    if (_context.currentDistanceFromSit < _context.sitMinDistance)
                    {
                        _context.SetState(_context._stateRelaxed);
                    }
                    else
                    {
                        _context.SetState(_context._stateWaitALittle);
                    }
                }
                else
                {
                    _context.SetState(_context._stateWithoutVehicle);
                }
            }
        }
    }



    #endregion
}
