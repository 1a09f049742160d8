using UnityEngine;


public class LevelController2P : LevelController
{
    /// <summary>
    /// Visual effects to indicate the other player
    /// </summary>
    public PlayerIndicator player1Indicator, player2Indicator;

    /// <summary>
    /// Player Details - Controlado e utilizado pelo [LevelController2P]]
    /// </summary>
    [HideInInspector()]
    public Player2Details player2Details;

    /// <summary>
    /// Pilot distance bellow this, is considered to group pilots together
    /// </summary>
    public float indicatePlayersInDistance = 20f;

    /// <summary>
    /// Este objeto controla o menu para a fase 2P
    /// </summary>
    [HideInInspector()]
    public GameMenu2P gameMenu2P;

    /// <summary>
    /// Inform which pilot is moving
    /// </summary>
    [HideInInspector()]
    public WhenObjectMovesNotifier player2_MovesNotifier;

    #region resources implementation

    /// <summary>
    /// Retorna o modulo para 2P
    /// </summary>
    public override GameModule Module
    { get { return GameModule.TwoPlayers; } }

    #endregion

    // Use this for initialization
    protected override void Start()
    {
        // seta para nao modificar
        AlnoRo.Screen.Orientation.SetScreenAutoRotate(false);
        // Auto-rotate is turned off before base start so the split 2P layout is not rotated.
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    #region Steps implementation

    protected override void SaveLastLevelAccess()
    {
        GameData.lastLevel.lastModule = GameModule.TwoPlayers;
        // Only the 2P key is overwritten, so the Single and Extra last levels keep their values.
        GameData.lastLevel.levelKey2P = GameFlags.levelKey;

        // salvar
        GameData.SaveLastLevel();
    }

    protected override void step_1_2_VerifyPlayerDetails()
    {
        // Procura o componente Player1Details
        // este componente contem as referencias necessarias
        // para o player1 (estilo de jogo 1P)
        this.player1Details = gameObject.GetComponent<Player1Details>();
        if (null == this.player1Details)
        {
            throw new UnityException("[LevelController2P] nao encontrou o componente [Player1Details]");
        }

        this.player2Details = gameObject.GetComponent<Player2Details>();
        if (null == this.player2Details)
        {
            throw new UnityException("[LevelController2P] nao encontrou o componente [Player2Details]");
        }

        // o projeto pode ficar um pouco dificil de manter tantos objetos, porem eh a forma mais generica

        // ensure for pilots
        if (null == player1Details.pilot)
        {
            throw new UnityException("Falta o piloto do Player 1");
        }
        if (null == player2Details.pilot)
        {
            throw new UnityException("Falta o piloto do Player 2");
        }

        // ensure pilots are different
        if (this.player1Details.pilot == this.player2Details.pilot)
        {
            throw new UnityException("OPA!! O Piloto do Player1 esta igual ao do Player2");
        }


        // Calcular distancia entre os dois
        Vector2 pos1 = this.player1Details.pilot.gameObject.transform.position;
        Vector2 pos2 = this.player2Details.pilot.gameObject.transform.position;

        float distance = Vector2.Distance(pos1, pos2);

        // The indicators show only when the pilots start closer than indicatePlayersInDistance,
        // for example 15 against the default 20.
        bool visible = (distance < this.indicatePlayersInDistance);

        // setar o indicador
        if (null != player1Indicator)
        {
            player1Indicator.indicatorEnable = visible;
        }
        if (null != player2Indicator)
        {
            player2Indicator.indicatorEnable = visible;
        }

        // pegar cameras
        foreach (Camera camera in Camera.allCameras)
        {
            // Each camera is matched by its controller's playerNumber; if two cameras share a
            // number, the last one found wins.
            CameraController cameraController = camera.gameObject.GetComponentInChildren<CameraController>();

            if (null != cameraController)
            {
                switch (cameraController.playerNumber)
                {
                    case PlayerNumber.Player1:
                        this.player1Details.cameraController = cameraController;
                        break;

                    case PlayerNumber.Player2:
                        this.player2Details.cameraController = cameraController;
                        break;
                }
            }

        }

        // ensure for cameras with controller
        if (null == this.player1Details.cameraController)
        {
            throw new UnityException("O [LevelController2P] nao encontrou o [CameraController] do Player 1");
        }
        if (null == this.player2Details.cameraController)
        {
            throw new UnityException("O [LevelController2P] nao encontrou o [CameraController] do Player 2");
        }


        // setar o target da camera como a cabeca dos respectivos pilotos
        this.player1Details.cameraController.SetMainTarget(this.player1Details.pilot.memberHead);
        // Each camera follows its own pilot's head, which the moves notifier also watches.
        this.player2Details.cameraController.SetMainTarget(this.player2Details.pilot.memberHead);
    }

    protected override void step_1_5_VerifyMenuObject()
    {
        // The base check must run first so gameMenu is set before it is cast.
        base.step_1_5_VerifyMenuObject();

        // Nao deixar de fazer o Check acima

        // Ensure for gameMenu2P
        this.gameMenu2P = this.gameMenu as GameMenu2P;
        if (null == this.gameMenu2P)
        {
            throw new UnityException("O [LevelController2P] nao encontrou o menu especializado [GameMenu2P]");
        }

    }

    protected override void step_1_6_FindPlayerMovesMonitor()
    {
        WhenObjectMovesNotifier[] components = gameObject.GetComponents<WhenObjectMovesNotifier>();

        // Exactly two notifiers are required; the first becomes player 1 and the second player 2
        // in component order.
        if (null == components || components.Length != 2)
        {            
            throw new UnityException("[LevelController2P] precisa de DOIS componentes [WhenObjectMovesNotifier] no mesmo GameObject");
        }
        else
        {
            this.player1_MovesNotifier = components[0];
            this.player2_MovesNotifier = components[1];
        }

    }

    /// <summary>
    /// Apartir do step 3
    /// </summary>
    protected override void Starting_Step_3_LoadBackground()
    {
        base.Starting_Step_3_LoadBackground();
    }

    /// <summary>
    /// In this phase we don't check other pilots.
    /// since they are players
    /// </summary>    
    protected override void Starting_Step_4_CheckOtherPilots()
    {       
        // NAO!! chamar o base, pois nao tem outros pilots
    }



    protected override void Starting_Step_5_2_Verifications(VehicleConstructor[] allConstructors)
    {
        // verificar se existe pelo menos os dois items
        if (allConstructors.Length < 2)
        {
            string message = "Espera-se no minimo 2 construtores de veiculos na fase para 2 Jogadores, mas encontrou " + allConstructors.Length.ToString();
            throw new UnityException(message);
        }

        // Nao deixar de chamar o BASE pois ele esta setando os neighbors
        base.Starting_Step_5_2_Verifications(allConstructors);
    }



    protected override void TurnOnCameraShowNewParts(Vehicle showVehicle)
    {
        // temos de esperar  as duas cameras terminarem
        this.cameraShowNewPartsLeftCount = 2;

        // no player 1 apenas a mostra teremos visual
        player1Details.cameraController.cameraShowParts.canShotVisualEffect = true;
        player1Details.cameraController.cameraShowParts.notifyWhenDone = true;
        this.player1Details.cameraController.OnShowNewParts(showVehicle);


        // no player 2 apenas a mostra sem visual, apenas notificar
        player2Details.cameraController.cameraShowParts.canShotVisualEffect = false;
        player2Details.cameraController.cameraShowParts.notifyWhenDone = true;
        this.player2Details.cameraController.OnShowNewParts(showVehicle);

    }

    protected override void SetCameraPlayingOnPilot()
    {
        this.player1Details.cameraController.cameraPlaying.SetPositioOnTarget();
        this.player2Details.cameraController.cameraPlaying.SetPositioOnTarget();
    }

    protected override void TurnOnCameraHelper()
    {
        // The count is 2 so the helper phase waits for both observer cameras to finish.
        this.cameraObserverLeftCount = 2;
        this.player1Details.cameraController.OnHelp();
        this.player2Details.cameraController.OnHelp();
    }

    protected override void TurnOnCameraPlaying()
    {
        // as duas cameras
        this.player1Details.cameraController.OnPlay();
        this.player1Details.cameraController.enabled = true;

        this.player2Details.cameraController.OnPlay();
        this.player2Details.cameraController.enabled = true;
    }




    /// <summary>
    /// Considerar os players de acordo com o numero deles
    /// </summary>
    protected override void Step_8_2_PutInPlayerDetails(IJoystick j)
    {
        // A joystick with any other player number is ignored.
        if (j.playerNumber == PlayerNumber.Player1)
        {
            this.player1Details.joystick = j;
            // Each joystick gets its own player's camera, so touch input maps to the correct half
            // of the screen.
            this.player1Details.joystick.playerCamera = this.player1Details.cameraController.GetComponent<Camera>();
        }
        else if (j.playerNumber == PlayerNumber.Player2)
        {
            this.player2Details.joystick = j;
            this.player2Details.joystick.playerCamera = this.player2Details.cameraController.GetComponent<Camera>();
        }
    }


    protected override void Step_8_3_SetupPlayerJoystick()
    {
        base.Step_8_3_SetupPlayerJoystick();
        // Base sets up player 1; player 2 is set up here in the same way.
        Step_8_3_1_SetupJoystick(this.player2Details);
    }


    protected override void Step_9_1_EnableEachJoystick()
    {
        this.player1Details.joystick.Enable();
        this.player1Details.joystick.visible = true;

        this.player2Details.joystick.Enable();
        this.player2Details.joystick.visible = true;
    }

    protected override void Step_9_3_StartMoveMonitoring()
    {
        this.player1_MovesNotifier.SetMonitoring(player1Details.pilot.memberHead);
        this.player1_MovesNotifier.enabled = true;

        this.player2_MovesNotifier.SetMonitoring(player2Details.pilot.memberHead);
        this.player2_MovesNotifier.enabled = true;
    }

    /// <summary>
    /// Quando a cabeca de algum player se move
    /// </summary>
    protected override void OnObjectMoves(GameObject who)
    {
        // The chronometer starts when either player's head moves.
        if (who == this.player1Details.pilot.memberHead || who == this.player2Details.pilot.memberHead)
        {
            chronometer.Run();
        }
    }
    #endregion

    #region implementation for IModuleDependant

    /// <summary>
    /// Retornar o player desejado
    /// </summary>
    public override PlayerDetails GetPlayerDetails(PlayerNumber playerNumber)
    {
        switch (playerNumber)
        {
            case PlayerNumber.Player1:
                return this.player1Details;

            case PlayerNumber.Player2:
                return this.player2Details;

            // Unknown player numbers fall back to player 1 rather than null.
            default:
                return this.player1Details;
        }
    }

    #endregion

    /// <summary>
    /// Neste modo, o que ira salvar eh os 2P
    /// </summary>
    protected override void SavePoints()
    {
        // Parts and position are saved only when flagSavePartsAvaiable is set; the 2P score is
        // always saved.
        if (this.flagSavePartsAvaiable)
        {
            // ira salvar as pecas e a posicao
            GameData.SavePartsAvaiable2P();
        }

        GameData.SavePlayerScore2P();
        GameData.ClearLevelScoreTemp();
    }

    protected override void OnFinishLevelActions()
    {
        base.OnFinishLevelActions();

        // fazer o pilot2 parar
        if (null != player2Details.joystick && player2Details.joystick.PilotName != null)
        {
            player2Details.joystick.Disable();
            player2Details.joystick.visible = false;

            // pegou a referencia em cima, entao nao precisa de busca extra
            AutoPilot ap = player2Details.pilot.GetComponent<AutoPilot>();
            // Assumes the pilot has an AutoPilot component; a missing one throws here.
            ap.continueAction = PilotAction.Brake;
            ap.enabled = true;
        }

        // The temporary score is saved after base finish actions and after player 2 has been
        // stopped.
        SaveScoreTemp();
    }
}
