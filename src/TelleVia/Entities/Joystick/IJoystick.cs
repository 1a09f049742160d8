/*
 * Base class for player input controllers that turn raw input into PlayerCommands and drive a
 * Pilot with them. Each Update runs a small state object chosen by StandBy, Enable or Disable.
 * Disabled does nothing, stand-by calls the subclass's ProcessStandBy, and enabled clears the
 * commands, lets the subclass fill them, then applies them to the pilot according to its physical
 * situation. Start subscribes to game events and OnDestroy unsubscribes; pause disables the
 * controller and resume enables it. An optional hold keeps Brake set until a delay after all
 * players are ready, and the first real use fires a one-time event.
 */
#region USINGS
using System;
using TelleVia.Entities.Joystick;
using TelleVia.Input.Axis;

using UnityEngine;

#endregion

public abstract class IJoystick : GUI_BASE
{
    #region CLASSES_ENUMS_STRUCTS

    public interface IJoystickState
    {
        void Process();
    }

    /// <summary>
    /// Estado apaga entrada de comandos do joystick, e desabilita
    /// rendereding ou input do usuario, o controle fica surdo para o usuario.
    /// </summary>
    public class StateDisabled : IJoystickState
    {
        IJoystick _joystick;

        public StateDisabled(IJoystick joystick)
        {
            _joystick = joystick;
        }

        /// <summary>
        /// Nothing is read or applied, so command keeps whatever values it last had while the
        /// joystick is disabled.
        /// </summary>
        public void Process()
        {
            
        }
    }

    /// <summary>
    /// Estado do joystick esperando pelo input, 
    /// enquanto nao entrar com uma acao, as imagens nao mudam e nao tem acao,
    /// aguarda pelo press
    /// </summary>
    public class StateStandBy : IJoystickState
    {
        IJoystick _joystick;

        public StateStandBy(IJoystick joystick)
        {
            _joystick = joystick;
        }

        public void Process()
        {
            _joystick.ProcessStandBy();
        }
    }

    /// <summary>
    /// Estado do joystick toda fase de ouvir os eventos durante esse estado
    /// </summary>
    public class StateEnabled : IJoystickState
    {
        IJoystick _joystick;

        public StateEnabled(IJoystick joystick)
        {
            _joystick = joystick;
        }
        
        /// <summary>
        /// Order matters: held controls are cleared first so a released key does not stay set, then
        /// the subclass fills them, and Apply_Commands compares them with the previous frame before
        /// saving them.
        /// </summary>
        public void Process()
        {
            _joystick.ResetCommands();
            _joystick.Transform_Inputs_Into_Commands();
            _joystick.Apply_Commands();                        
        }
    }

    /// <summary>
    /// As acoes que sao enviadas do joystick para o pilot
    /// </summary>
    public class PlayerCommands
    {
        public bool Accelerator;
        public bool Brake;
        public bool Reverse;
        public bool Turbo;
        public bool DoorAction;
        public bool ToggleLights;
        public bool Horn;
        public float accelerationFactor;

        /// <summary>
        /// Copies the seven boolean flags that Apply_Commands compares against on the next frame;
        /// accelerationFactor is left as it was.
        /// </summary>
        public void CopyFrom(PlayerCommands other)
        {
            Accelerator = other.Accelerator;
            Brake = other.Brake;
            Reverse = other.Reverse;
            Turbo = other.Turbo;
            DoorAction = other.DoorAction;
            ToggleLights = other.ToggleLights;
            Horn = other.Horn;
        }
    }
    #endregion

    #region FIELDS

    /// <summary>
    /// Definicao de valor alvo mais provavel, ou seja, valor do acceler
    /// deve estar entre 0 e 1
    /// </summary>
    public const float MAX_FACTOR = 1.0f;
    public const float MIN_FACTOR = 0.0f;

    /// <summary>
    /// Descobrir onde coloquei essa camera, de qual camera joystick eh filho, assim teremos
    /// como transformar a posicao do mouse na tela em coordenadas do universo
    /// </summary>
    public Camera playerCamera;

    public PlayerNumber playerNumber = PlayerNumber.Player1;

    public bool visible = true;
    /// <summary>
    /// command is rebuilt on each enabled frame. previousCommand keeps the last applied flags, so
    /// the handlers can react to a key that was just pressed or released.
    /// </summary>
    public PlayerCommands command = new PlayerCommands();
    public PlayerCommands previousCommand = new PlayerCommands(); 

    public string PilotName;
    protected Pilot _pilot;
    /// <summary>
    /// While set, ResetCommands forces Brake on every frame, and braking alone does not count as
    /// first use; Update clears it once players are ready and the level's delay has passed.
    /// </summary>
    public bool holdBrakeTillPlayersReady;
    private float _startTime_onAllPlayersReady;
    public bool flagJoystickUsed;
    protected IJoystickState _state;
    /// <summary>
    /// ResetFirstUsage sets this to ProcessFirstUsage, which replaces itself with DoNothing after
    /// firing once; until then it is null.
    /// </summary>
    protected Action ProcessJoystickUsed;
    private float _delayAfterPlayersReady;
    private bool _resetBrakeValue;

    #endregion

    #region PROPERTIES
    public Pilot Pilot { get { return _pilot; } }
    #endregion

    #region LIFECYCLE_UNITY_MONO

    /// <summary>
    /// Starts disabled, so no input is processed until StandBy or Enable is called.
    /// </summary>
    public IJoystick()
    {
        _state = new StateDisabled(this);
    }

    public abstract JoystickID getJoystickID();

    protected void DoNothing()
    {
    }

    public void ResetFirstUsage()
    {
        flagJoystickUsed = false;
        ProcessJoystickUsed = ProcessFirstUsage;
    }

    private void ProcessFirstUsage()
    {
        // Swaps itself out before raising the event, so the first-usage event fires only once per
        // ResetFirstUsage call.
        ProcessJoystickUsed = DoNothing;
        flagJoystickUsed = true;
        GameEvents.instance.Trigger_OnJoystickFirstUsage(this);
    }

    protected virtual void Awake()
    {
        
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        // Turns off the AutoPilot of a pilot that is already assigned; with no pilot it does
        // nothing.
        DisableAutoPilot();

        if (holdBrakeTillPlayersReady)
        {
            // _resetBrakeValue is the value ResetCommands writes into command.Brake, so the brake
            // stays held while it is true.
            _resetBrakeValue = true;
        }

        GameEvents.instance.OnAllPlayersReady += OnAllPlayersReady;
        GameEvents.instance.OnPause += OnPauseGame;
        GameEvents.instance.OnResume += OnResumeGame;
    }

    protected virtual void OnDestroy()
    {
        GameEvents.instance.OnAllPlayersReady -= OnAllPlayersReady;
        GameEvents.instance.OnPause -= OnPauseGame;
        GameEvents.instance.OnResume -= OnResumeGame;
    }

    private void OnAllPlayersReady()
    {
        if (holdBrakeTillPlayersReady)
        {
            // Records when players became ready; Update measures the release delay from this time,
            // and 0 means not ready yet.
            _startTime_onAllPlayersReady = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Permite um carro externo, vou aproveitar para desativar o AutoPilot
    /// </summary>
    public virtual void SetPilot(Pilot pilot)
    {
        _pilot = pilot;
        // Needs a non-null pilot, because its gameObject name is read; ReleasePilot is the way to
        // detach.
        PilotName = _pilot.gameObject.name;
        DisableAutoPilot();
    }

    private void DisableAutoPilot()
    {
        if (null != _pilot)
        {
            var ap = _pilot.GetComponent<AutoPilot>();
            if (null != ap)
            {
                ap.enabled = false;
            }
        }
    }

    /// <summary>
    /// Libera o controle do pilot, o AutoPilot retoma o controle
    /// </summary>
    public void ReleasePilot()
    {
        // Hands control back by enabling the pilot's AutoPilot again, then forgets the pilot so
        // Apply_Commands stops driving it.
        if (null != _pilot)
        {
            var ap = _pilot.GetComponent<AutoPilot>();
            if (null != ap)
            {
                ap.enabled = true;
            }

            _pilot = null;
            PilotName = null;
        }
    }

    // Update is called once per frame
	protected virtual void Update () 
    {
        // The state runs before the hold check, so the frame that ends the hold still had Brake
        // forced on.
        _state.Process();

        if (holdBrakeTillPlayersReady)
        {
            try
            {
                // Read every frame while holding; if reading the level details throws, the delay
                // falls back to zero.
                _delayAfterPlayersReady = GameFlags.levelDetails.delayAfterPlayersReady;
            }
            catch (Exception)
            {
                _delayAfterPlayersReady = 0.0f;
            }

            // Example: with a delay of 3 and players ready at 10 s of real time, the hold ends on
            // the first frame after 13 s.
            if (_startTime_onAllPlayersReady > 0.0f &&
                Time.realtimeSinceStartup - _startTime_onAllPlayersReady > _delayAfterPlayersReady)
            {
                _resetBrakeValue = false;
                holdBrakeTillPlayersReady = false;
            }
        }
	}


    /// <summary>
    /// Subclass hooks: ProcessStandBy runs while in stand-by, and Transform_Inputs_Into_Commands
    /// fills command while enabled.
    /// </summary>
    protected abstract void ProcessStandBy();
    protected abstract void Transform_Inputs_Into_Commands();

    public void StandBy()
    {
        // Each switch creates a fresh state object; the states hold only the joystick, so nothing
        // else is lost.
        _state = new StateStandBy(this); 
    }

    public void Enable()
    {
        _state = new StateEnabled(this); 
    }

    public void Disable()
    {
        _state = new StateDisabled(this);
    }

    /// <summary>
    /// Pause disables and resume enables whatever the state was before, so a joystick that was in
    /// stand-by is enabled on resume.
    /// </summary>
    protected virtual void OnPauseGame()
    {
        Disable();
    }

    protected virtual void OnResumeGame()
    {
        Enable();
    }

    /// <summary>
    /// Clears only the held controls, and Brake gets the hold value rather than false. DoorAction,
    /// ToggleLights, Horn and accelerationFactor are not touched; the button flags stay set until a
    /// handler consumes them.
    /// </summary>
    protected void ResetCommands()
    {
        command.Brake = _resetBrakeValue;
        command.Accelerator = false;
        command.Reverse = false;
        command.Turbo = false;
    }

    /// <summary>
    /// Runs while the pilot is Paradao. Accelerator wins over Reverse, and Reverse over Brake.
    /// Accelerator with Brake releases the brake only on the frame the accelerator is first
    /// pressed, then applies the hand brake. Accelerator alone releases the brake and selects
    /// neutral only when the accelerator is newly pressed or Brake was just let go, then engages
    /// forward gear.
    /// </summary>
    void ApplyCommands_SituacaoParadao()
    {
       if (command.Accelerator)
       {
           if (command.Brake)
           {
               if (false == previousCommand.Accelerator)
               {
                   _pilot.ReleaseBrake();
               }
               _pilot.HandBrake();
           }
           else
           {
               if (!previousCommand.Accelerator || previousCommand.Brake)
               {
                   _pilot.ReleaseBrake();
                   _pilot.GearFree();
               }
           }
           _pilot.Accelerate(command.accelerationFactor);
           _pilot.GearOnAhead();
           if (command.Turbo)
           {
               _pilot.Turbo();
           }
           ProcessJoystickUsed();
       }
       else if (command.Reverse)
       {
           if (command.Brake)
           {
               if (false == previousCommand.Reverse)
               {
                   _pilot.ReleaseBrake();
               }

               _pilot.HandBrake();
           }
           else
           {
               if (!previousCommand.Reverse || previousCommand.Brake)
               {
                   _pilot.ReleaseBrake();
                   _pilot.GearFree();
               }
           }
           _pilot.Accelerate(command.accelerationFactor);
           _pilot.GearOnReverse();

           if (command.Turbo)
           {
               _pilot.Turbo();
           }
           ProcessJoystickUsed();
       }
       else if (command.Brake)
       {
           _pilot.GearFree();
           _pilot.Brake();
           _pilot.Accelerate(0.0f);

           // Letting go of accelerator or reverse while still braking releases the hand brake that
           // the combined press had set.
           if (previousCommand.Accelerator || previousCommand.Reverse)
           {
               _pilot.ReleaseHandBrake();
           }

           // A brake held only by the automatic hold does not count as first use.
           if (!holdBrakeTillPlayersReady)
           {
               ProcessJoystickUsed();
           }
       }
       else
       {
           _pilot.ReleaseBrake();
           _pilot.GearFree();
           _pilot.Accelerate(0.0f);
       }
    }


    /// <summary>
    /// Runs while the pilot is NormalDirigindo. Here Accelerator wins over Brake, and Brake over
    /// Reverse; accelerating while braking keeps the throttle but selects neutral and brakes.
    /// </summary>
    void ApplyCommands_SituacaoNormalDirigindo()
    {
        if (command.Accelerator)
        {
            _pilot.Accelerate(command.accelerationFactor);

            if (command.Brake)
            {
                _pilot.GearFree();
                _pilot.Brake();
            }
            else
            {
                _pilot.ReleaseBrake();
                _pilot.GearOnAhead();
            }

            if (command.Turbo)
            {
                _pilot.Turbo();
            }
            ProcessJoystickUsed();
        }
        else if (command.Brake)
        {
            _pilot.GearFree();
            _pilot.Brake();
            _pilot.Accelerate(0.0f);

            if (!holdBrakeTillPlayersReady)
            {
                ProcessJoystickUsed();
            }
        }
        else if (command.Reverse)
        {
            _pilot.ReleaseBrake();
            _pilot.GearOnReverse();
            _pilot.Accelerate(command.accelerationFactor);
            ProcessJoystickUsed();
        }
        else
        {
            _pilot.ReleaseBrake();
            _pilot.GearFree();
            _pilot.Accelerate(0.0f);
        }

        // Button flags are cleared as they are used, so each press acts once, and the same checks
        // in Apply_Commands find them already false on this path.
        if (command.DoorAction)
        {
            command.DoorAction = false;
            _pilot.DoorAction();
        }

        if (command.ToggleLights)
        {
            command.ToggleLights = false;
            _pilot.ToggleLights();
        }

        if (command.Horn)
        {
            command.Horn = false;
            _pilot.Horn();
        }
    }

    protected virtual void Apply_Commands()
    {
        if (null != _pilot)
        {
            // In any other situation no driving commands are applied, only the button actions
            // below.
            switch (_pilot.situacaoFisica.situacao)
            {
                case SituacaoDoPersonagem.Paradao:
                    ApplyCommands_SituacaoParadao();
                    break;
                case SituacaoDoPersonagem.NormalDirigindo:
                    ApplyCommands_SituacaoNormalDirigindo();
                    break;
            }

            if (command.DoorAction)
            {
                command.DoorAction = false;
                _pilot.DoorAction();
            }

            if (command.ToggleLights)
            {
                command.ToggleLights = false;
                _pilot.ToggleLights();
            }

            if (command.Horn)
            {
                command.Horn = false;
                _pilot.Horn();
            }
        }
        else if (command.Accelerator || command.Reverse || command.Horn ||
                 (command.Brake && !holdBrakeTillPlayersReady) || command.DoorAction || command.Turbo)
        {
            ProcessJoystickUsed();
        }

        // Saved after applying, so the next frame can detect keys that were just pressed or
        // released.
        previousCommand.CopyFrom(command);

    }


    #endregion
}

namespace TelleVia.Entities.Joystick
{
    /// <summary>
    /// Serializable, so Unity shows and saves it as a field of other components in the inspector.
    /// </summary>
    [Serializable]
    public class CustomButton
    {
        public CustomButton()
        {
            
        }

        /// <summary>
        /// Marque para habilitar a customizacao do botao
        /// </summary>
        [Tooltip("Marque para habilitar a customizacao do botao")]
        public bool enable = false;

        /// <summary>
        /// Posicao do botao
        /// Onde deve ser desenhado na GUI
        /// Tamanho Aparente)
        /// </summary>
        [Tooltip("Posicao do botao\nOnde deve ser desenhado na GUI\nTamanho Aparente)")]
        public Rect apparentButtonRect;

        /// <summary>
        /// Desmarque para deixar o botao invisivel
        /// </summary>
        [Tooltip("Desmarque para deixar o botao invisivel")]
        public bool visible = true;

        /// <summary>
        /// Imagens do botao
        /// 0 = para botao que nao esta sendo usado
        /// 1 = botao sendo utilizado
        /// </summary>
        [Tooltip("Imagens do botao\n0 = para botao que nao esta sendo usado\n1 = botao sendo utilizado)")]
        public System.Collections.Generic.List<Texture2D> textures = new System.Collections.Generic.List<Texture2D>();
    };
}
