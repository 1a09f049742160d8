/*
 * Runs one single-player level from setup to save. Awake resets flags, subscribes to game events
 * and checks that the required components and objectives exist, throwing on any gap. Start loads
 * stored objective progress, brakes every non-player pilot and builds vehicles from constructors,
 * then hands off either to the camera tour or, on a retry, to a deferred shortcut. Camera-done,
 * advise-closed and joystick events then move the level through new-part showcases, advisories,
 * control setup and play, with a small state object deciding when the first joystick use starts
 * the game. Objective completions update the menu textures and may finish the level, and Save
 * merges each objective's info back into the stored level data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
	public bool IsDemo;

	/// <summary>
	/// Starts in a state that ignores joystick first use, so touching the controls before
	/// OnReadyToEnableControls swaps in the waiting state has no effect.
	/// </summary>
	private LevelController.IState _state = new LevelController.StateInitial();

	#region Lifecycle Steps

	/// <summary>
	/// Default initialization runs before validation. Any missing setup throws a UnityException,
	/// which ends Awake before Start can use null references.
	/// </summary>
	protected virtual void Awake()
	{
        GameData.Tracer.Write("LevelController.Awake");

        Step_0_Inicializacao_Logica();
		Starting_Step_1_PreValidate();
	}

	private void OnLevelWasLoaded( int level )
	{
	}

	// Use this for initialization
	protected virtual void Start()
	{
        GameData.Tracer.Write("LevelController.Start");

		// Order matters here. Step 2 needs the menu and level details found in Awake, and Step 4
		// must fill otherPilots before Step 5 reads otherPilots.Count to decide how pilots are
		// assigned.
		Starting_Step_2_LoadObjectivesInfo();
		Starting_Step_3_LoadBackground();
		Starting_Step_4_CheckOtherPilots();
		Starting_Step_5_CreateVehicles();
		Step_6_ListSpecialObjects();

		// When the same scene has just been reloaded, the camera tour and advisories are skipped.
		// The shortcut is deferred to the first Update, which Unity runs after every Start in the
		// scene.
		if ( IsTryAgain() ) {
			ExecuteOnNextUpdate = this.PostTryAgainProcedure;
		} else {
			TurnOnCameraHelper();
		}
		GameEvents.instance.Trigger_OnLevelControllerStartMethodFinished();
	}

	/// <summary>
	/// Clears advises and raises the ready-to-enable event. That event swaps the state and runs
	/// Step_8 synchronously, so the play camera is already on before it is positioned on the pilot.
	/// </summary>
	private void PostTryAgainProcedure()
	{
		DestroyAllAdvises();
		GameEvents.instance.Trigger_OnReadyToEnableControls();
		SetCameraPlayingOnPilot();
		GameEvents.instance.Trigger_OnControlsReady();

		// Clearing the delegate makes this shortcut run once instead of on every frame.
		ExecuteOnNextUpdate = null;
	}

	private bool IsTryAgain()
	{
		// True when the previous scene has the same name as the loaded one, which means the level
		// was restarted rather than entered from elsewhere.
		return ( Application.loadedLevelName == SceneManager.GetPreviousSceneName() );
	}

	/// <summary>
	/// Coloca a camera de 'game' em modo de exibicao de 'novas peças'.
	/// </summary>
	protected virtual void TurnOnCameraShowNewParts(Vehicle showVehicle)
	{
		// A count of one means the next OnFinishCameraShowParts call decrements it to zero and
		// moves on to the next vehicle.
		cameraShowNewPartsLeftCount = 1;
		player1Details.cameraController.cameraShowParts.canShotVisualEffect = true;
		player1Details.cameraController.cameraShowParts.notifyWhenDone = true;
		player1Details.cameraController.OnShowNewParts( showVehicle );
	}

	protected virtual void SetCameraPlayingOnPilot()
	{
		player1Details.cameraController.cameraPlaying.SetPositioOnTarget();
	}

	protected virtual void TurnOnCameraHelper()
	{
        // Same one-shot count for the observer camera: its first done event reaches zero and
        // starts the vehicle showcase.
        cameraObserverLeftCount = 1;
        player1Details.cameraController.OnHelp();
	}

	protected virtual void TurnOnCameraPlaying()
	{
		player1Details.cameraController.OnPlay();
		player1Details.cameraController.enabled = true;
	}



	/// <summary>
	/// Valores basicos (padrão)
	/// </summary>
	private void Step_0_Inicializacao_Logica()
	{
		// Flags are reset before the level key is loaded and the controller is registered, so both
		// are set on a fresh flag state. StartLate hooks run after this, so they can read them.
		Application.targetFrameRate = GameData.PlayerOptions.quality.FPS;
		GameFlags.ResetFlags();
		GameFlags.LoadLevelKey();
		GameFlags.SetLevelController(this);
		SignEvents();
		Step_0_1_InicializaObjetosAPosResetFlags();
		SaveLastLevelAccess();

		// This is physics steps per second rather than render rate. For example, a fixedDeltaTime
		// of 0.02 logs 50.
		float f = (1 / Time.fixedDeltaTime );
		Debug.Log("FPS = " + f.ToString());
	}

	protected virtual void SaveLastLevelAccess()
	{
		GameData.lastLevel.lastModule = GameModule.SinglePlayer;
		GameData.lastLevel.levelKey1P = GameFlags.levelKey;
		GameData.SaveLastLevel();
	}

	private void Step_0_1_InicializaObjetosAPosResetFlags()
	{
		// Calls StartLate on each active MonoBehaviorStartLate found in the scene, in whatever
		// order FindObjectsOfType returns them.
		MonoBehaviorStartLate[] mbhs = GameObject.FindObjectsOfType<MonoBehaviorStartLate>();

		foreach ( MonoBehaviorStartLate mbinst in mbhs ) {
			mbinst.StartLate();
		}
	}

	private void SignEvents()
	{
		// Every handler added here is removed in UnsignEvents on destroy, so the two lists must
		// stay in step or GameEvents.instance keeps calling a destroyed controller.
		GameEvents.instance.OnReadyToEnableControls += new GameEvents.OnReadyToEnableControlsEventHandler( OnReadyToEnableControls );
		GameEvents.instance.OnPause += new GameEvents.OnPauseEventHandler( OnPause );
		GameEvents.instance.OnResume += new GameEvents.OnResumeEventHandler( OnResume );

		GameEvents.instance.OnObjectMoves += new GameEvents.OnObjectMovesEventHandler( OnObjectMoves );
		GameEvents.instance.OnCloseAdvise += new GameEvents.OnCloseAdviseEventHandler( OnCloseAdvise );

		GameEvents.instance.OnCameraObserverDone += new GameEvents.OnCameraObserverDoneEventHandler( OnFinishCameraObserver );
		GameEvents.instance.OnCameraShowNewPartsDone += new GameEvents.OnCameraShowNewPartsDoneEventHandler( OnFinishCameraShowParts );

		GameEvents.instance.OnJoystickFirstUsage += new GameEvents.OnJoystickFirstUsageEventHandler( OnJoystickFirstUsage );
		GameEvents.instance.OnObjectiveCompleted += new GameEvents.OnObjectiveStatusChangedEventHandler( OnObjectiveComplete );
	}

	private void UnsignEvents()
	{
		// Removal with a freshly built delegate works because delegate equality compares the
		// target and method, not the instance.
		GameEvents.instance.OnReadyToEnableControls -= new GameEvents.OnReadyToEnableControlsEventHandler( OnReadyToEnableControls );
		GameEvents.instance.OnPause -= new GameEvents.OnPauseEventHandler( OnPause );
		GameEvents.instance.OnResume -= new GameEvents.OnResumeEventHandler( OnResume );

		GameEvents.instance.OnObjectMoves -= new GameEvents.OnObjectMovesEventHandler( OnObjectMoves );
		GameEvents.instance.OnCloseAdvise -= new GameEvents.OnCloseAdviseEventHandler( OnCloseAdvise );

		GameEvents.instance.OnCameraObserverDone -= new GameEvents.OnCameraObserverDoneEventHandler( OnFinishCameraObserver );
		GameEvents.instance.OnCameraShowNewPartsDone -= new GameEvents.OnCameraShowNewPartsDoneEventHandler( OnFinishCameraShowParts );

		GameEvents.instance.OnJoystickFirstUsage -= new GameEvents.OnJoystickFirstUsageEventHandler( OnJoystickFirstUsage );
		GameEvents.instance.OnObjectiveCompleted -= new GameEvents.OnObjectiveStatusChangedEventHandler( OnObjectiveComplete );
	}

	void OnDestroy()
	{
        GameData.Tracer.Write("LevelController.OnDestroy() - ini ");
		UnsignEvents();
        GameData.Tracer.Write("LevelController.OnDestroy() - end ");
	}

	private void OnPause()
	{
		chronometer.Pause();
	}

	private void OnResume()
	{
		// Resumes only a paused chronometer, so a resume event does not start timing that
		// OnObjectMoves has not begun.
		if ( chronometer.IsPaused() ) {
			chronometer.Run();
		}
	}

	/// <summary>
	/// Inclui os scripts do estágio 1 (prevalidat)
	/// </summary>
	private void Starting_Step_1_PreValidate()
	{
		// Level details come first because every later check dereferences levelDetails, and the
		// objective checks also need the pilot resolved from the player details.
		step_1_1_VerifyLevelDetails();
		step_1_2_VerifyPlayerDetails();
		step_1_3_VerifyObjectiveFinish();
		step_1_4_VerifyExtraObjectives();
		step_1_5_VerifyMenuObject();
		step_1_6_FindPlayerMovesMonitor();
	}

	/// <summary>
	/// Para um level simples de 'corrida' é necessario um objeto que descreva os detalhes
	/// do Objetivo principal (Finalizar corrida) e os detalhes do uso da bateria.
	/// </summary>
	private void step_1_1_VerifyLevelDetails()
	{
		// gameobject que guarda o script levelDetails
		levelDetails = this.gameObject.GetComponent<LevelDetails>();

		// Each missing object or texture throws with the name of the field to set, which stops the
		// level during Awake.
		if ( levelDetails == null ) {
			throw new UnityException( "[LevelController] nao encontrou o componente [LevelDetails]" );
		}
		if ( levelDetails.objective1 == null ) {
			throw new UnityException( "Especificar o [Objective1] no [LevelDetails]" );
		}
		if ( levelDetails.objective2 == null ) {
			throw new UnityException( "Especificar o [Objective2] no [LevelDetails]" );
		}
		if ( levelDetails.objective3 == null ) {
			throw new UnityException( "Especificar o [Objective3] no [LevelDetails]" );
		}
		if ( textureObjectiveBack_pend == null ) {
			throw new UnityException( "No script [LevelController] defina o [textureObjectiveBack_pend]" );
		}
		if ( textureObjectiveBack_done == null ) {
			throw new UnityException( "No script [LevelController] defina o [textureObjectiveBack_done]" );
		}
	}

	/// <summary>
	/// Gerencia a incrição de dados do player1 (Objeto do De outras opções do jogador)
	/// </summary>
	protected virtual void step_1_2_VerifyPlayerDetails()
	{
		this.player1Details = this.gameObject.GetComponent<Player1Details>();
		if ( null == this.player1Details ) {
			throw new UnityException( "[LevelController] nao encontrou o componente [Player1Details]" );
		}
		// When no pilot is assigned in the inspector, the scene must hold exactly one Pilot. None
		// throws, and two or more throw, because the choice would be ambiguous.
		if ( null == this.player1Details.pilot ) {
			Pilot[] plts = GameObject.FindObjectsOfType<Pilot>();

			if ( null == plts || plts.Length == 0 ) {
				throw new UnityException( "Falta o piloto da cena" );
			}
			if ( plts.Length > 1 ) {
				throw new UnityException( "Tem mais de um piloto na cena, voce deve definir o Piloto do Player1 no [LevelController], [Player1Details]" );
			}
			this.player1Details.pilot = plts[0];
		}

		// A CameraController under the main camera replaces the assigned one only if it belongs to
		// Player1. Otherwise any controller set in the inspector is kept, and a null one throws.
		CameraController cc = Camera.main.gameObject.GetComponentInChildren<CameraController>();
		if ( cc != null && cc.playerNumber == PlayerNumber.Player1 ) {
			this.player1Details.cameraController = cc;
		}
		if ( null == this.player1Details.cameraController ) {
			throw new UnityException( "O [LevelController] nao encontrou o [CameraController] do Player 1" );
		}
		// The camera follows the pilot's head, which is the same object the moves notifier and
		// objective1 track later.
		this.player1Details.cameraController.SetMainTarget( this.player1Details.pilot.memberHead );
	}

	protected virtual void step_1_3_VerifyObjectiveFinish()
	{
		// definir quem tem que acompanhar essa distancia.
		if ( null == this.levelDetails.objective1.who ) {
			// Defaults the tracked object to the pilot's head. This must happen before the
			// extra-objective checks, because ObjectiveTime extras copy this value.
			this.levelDetails.objective1.who = this.player1Details.pilot.memberHead;
		}

		// chamar processamentos necessarios antes do inicio
		this.levelDetails.objective1.BeforeStart();
	}

	private void step_1_4_VerifyExtraObjectives()
	{
		// Both extras are verified before either is initialized, and IDs are assigned last, after
		// every BeforeStart call.
		step_1_4_1_VerifyExtraObjective( this.levelDetails.objective2 );
		step_1_4_1_VerifyExtraObjective( this.levelDetails.objective3 );
		step_1_4_2_InitializeExtraObjective( this.levelDetails.objective2 );
		step_1_4_2_InitializeExtraObjective( this.levelDetails.objective3 );
		step_1_4_3_IndexObjectives();
	}

	private void step_1_4_1_VerifyExtraObjective( ObjectiveGeneric objective )
	{
		// Only objective1 may be the finish kind, since finishing is tied to objective1 in
		// OnObjectiveComplete.
		if ( objective is ObjectiveFinish ) {
			throw new UnityException( "No [LevelController], nenhum objetivo EXTRA pode ser do tipo [FINISH]" );
		}

		// Time-based extras measure the same object as the main objective.
		if ( objective is ObjectiveTime ) {
			ObjectiveTime obj = (ObjectiveTime)objective;
			if ( null != obj ) {
				obj.who = levelDetails.objective1.who;
			}
		}

		// Take-object kinds with no pilot set default to player 1's pilot.
		if ( objective is ObjectiveTakeObject ) {
			ObjectiveTakeObject obj = (ObjectiveTakeObject)objective;
			if ( null == obj.pilot ) {
				obj.pilot = this.player1Details.pilot;
			}
		}

		if ( objective is ObjectiveTakeMany ) {
			ObjectiveTakeMany obj = (ObjectiveTakeMany)objective;
			if ( null == obj.pilot ) {
				obj.pilot = this.player1Details.pilot;
			}
		}
	}

	private void step_1_4_2_InitializeExtraObjective( ObjectiveGeneric objective )
	{
		// BeforeStart runs before the texture checks, so a missing texture still throws after the
		// objective has been prepared.
		objective.BeforeStart();

		if ( null == objective.textureDone ) {
			throw new UnityException( "Falta a [textureDone], em algum objetivo" );
		}
		if ( null == objective.texturePending ) {
			throw new UnityException( "Falta a [texturePending], em algum objetivo" );
		}
	}

	private void step_1_4_3_IndexObjectives()
	{
		// IDs 0 to 2 match the positions in GetObjectivesOrdered and the indexes of the menu
		// texture lists. getObjective takes 1 to 3 instead, so getObjective(0) returns null.
		levelDetails.objective1.SetObjectiveID( 0 );
		levelDetails.objective2.SetObjectiveID( 1 );
		levelDetails.objective3.SetObjectiveID( 2 );
	}

	/// <summary>
	/// deve conter como filho com script que administra o menu
	/// </summary>
	protected virtual void step_1_5_VerifyMenuObject()
	{
		// The menu must be a child and must start disabled. Step_8_4 enables it once controls are
		// ready.
		gameMenu = this.gameObject.GetComponentInChildren<GameMenu>();
		if ( gameMenu == null ) {
			throw new UnityException( "Faltando o gameObject com script [GameMenu] nos filhos do LevelController" );
		}

		if ( gameMenu.enabled ) {
			throw new UnityException( "O [gamemenu] no LevelController nao deve iniciar Habilitado" );
		}
	}

	protected virtual void step_1_6_FindPlayerMovesMonitor()
	{
		// Será utilizada para cronometrar o inicio do uso das baterias.
		// Precisa de setTarget()
		this.player1_MovesNotifier = this.gameObject.GetComponent<WhenObjectMovesNotifier>();
		// The notifier is required now, but it is only configured and enabled in Step_9_3.
		if ( null == this.player1_MovesNotifier ) {
			throw new UnityException( "[LevelController] precisa de um componente [WhenObjectMovesNotifier] no mesmo GameObject" );
		}
	}

	private void Starting_Step_2_LoadObjectivesInfo()
	{
        GameData.Tracer.Write("LevelController.Starting_Step_2_LoadObjectivesInfo");

		// objectives list check
		LevelInfo thisLevelInfo = GetThisLevelInfoFromData();
		// Only objectives with a CurrentStatus add progress, so this list can hold fewer than
		// three entries, while each texture list always gets one entry per objective.
		List<ObjectiveStatus> progressOfObjectives = new List<ObjectiveStatus>();
		List<ObjectiveGeneric> objectives = this.GetObjectivesOrdered();

		foreach ( ObjectiveGeneric objective in objectives ) {
			// Se for parte de um sistema de passos, pegue o progresso atual do objetivo
			if ( objective.CurrentStatus != null ) {
				progressOfObjectives.Add( objective.CurrentStatus );
			}

			// clone é utilizado, pois o objeto original, depois será responsável
			// por salvar as alteracoes na base de dados.
			objective.objectiveInfo = thisLevelInfo.getObjectiveInfoClone( objective.ObjectiveID );

			// existe ainda uma possibilidade de não ter a informação do objetivo no LocalStore
			// Acontece as vezes quando o jogo ainda não teve atualização de versão.
			if ( null == objective.objectiveInfo ) {
				// Gives the objective empty info for its ID when the stored level has none, so no
				// later step sees a null objectiveInfo.
				objective.objectiveInfo = new ObjectiveInfo( objective.ObjectiveID );
			}

			objective.OnAfterLoadObjectiveInfo();

			// utilizar as informações apenas de completed (Falso/True)
			Texture2D t = objective.getCurrentTexture();
			// Objectives arrive in ID order 0, 1, 2, so each texture's list index equals its
			// ObjectiveID.
			this.currentObjectivesTextures.Add( t );

			// Picks the background: completed this run uses done, completed in an earlier run uses
			// doneBefore, and not completed uses pending.
			if ( objective.objectiveInfo.completed ) {
				if ( objective.completedThisTime ) {
					currentObjectivesBackTextures.Add( textureObjectiveBack_done );
				} else {
					currentObjectivesBackTextures.Add( textureObjectiveBack_doneBefore );
				}
			} else {
				currentObjectivesBackTextures.Add( textureObjectiveBack_pend );
			}
		}
		Debug.Log( "Carregou " + objectives.Count.ToString() + " objetivos para o level " + Application.loadedLevelName );

		// The same list instances are passed on, and OnObjectiveComplete later replaces their
		// entries in place rather than building new lists.
		gameMenu.setObjectivesInfoReferences( currentObjectivesTextures, currentObjectivesBackTextures, progressOfObjectives );
	}

	protected virtual LevelInfo GetThisLevelInfoFromData()
	{
		// informacoes que estavam salvas do level que iniciou - Aqui deve ser uma cópia
		LevelKey levelKey = GameFlags.levelKey;
		LevelInfo thisLevelInfo = null;

		// The finally block releases the GameData lock even when the lookup throws.
		GameData.Lock();
		try {
			thisLevelInfo = GameData.playerScoreFor( levelKey.module ).getLevelInfo( 
				levelKey.chapterID, 
				levelKey.groupID, 
				levelKey.levelID 
				);
		} finally {
			GameData.Unlock();
		}

		return thisLevelInfo;
	}

	protected virtual void Starting_Step_3_LoadBackground()
	{
	}

	protected virtual void Starting_Step_4_CheckOtherPilots()
	{
		// Every pilot other than player 1's is recorded and braked, so it stays still until
		// Step_9_2 enables its autopilot.
		Pilot[] plts = (GameObject.FindObjectsOfType( typeof( Pilot ) ) as Pilot[]);

		if ( plts != null ) {
			foreach ( Pilot plt in plts ) {
				if ( plt != player1Details.pilot ) {
					otherPilots.Add( plt );
					plt.Brake();
				}
			}
		}
	}

	private void Starting_Step_5_CreateVehicles()
	{
		VehicleConstructor[] constructors = Starting_Step_5_1_GetConstructors();

		if ( constructors != null ) {
			Starting_Step_5_2_Verifications( constructors );

			foreach ( VehicleConstructor constructor in constructors ) {
				Vehicle v = constructor.CreateVehicle();

				if ( v != null ) {
					vehiclesCreated.Add( v );

					// A constructor without a pilot gets player 1's pilot only when there are no
					// other pilots and exactly one constructor. With one constructor and no rivals
					// the player's pilot is used; with two constructors the pilot stays
					// unassigned.
					if ( constructor.pilot == null && player1Details.pilot != null )
						if ( otherPilots.Count == 0 && constructors.Length == 1 )
							constructor.pilot = player1Details.pilot;

					if ( constructor.pilot != null ){
						constructor.pilot.SetVehicle( v );
					}
				}

				// Each constructor's GameObject is destroyed after use, even when CreateVehicle
				// returned null.
				GameObject.Destroy( constructor.gameObject );
			}
		}
	}

	private VehicleConstructor[] Starting_Step_5_1_GetConstructors()
	{
		VehicleConstructor[] constructors = ( GameObject.FindObjectsOfType( typeof( VehicleConstructor ) ) as VehicleConstructor[] );
		return constructors;
	}

	protected virtual void Starting_Step_5_2_Verifications( VehicleConstructor[] allConstructors )
	{
		foreach ( VehicleConstructor constructor in allConstructors ) {
			Starting_Step_5_Auxiliar_LoadParts( constructor );
		}
	}

	protected virtual void Starting_Step_5_Auxiliar_LoadParts( VehicleConstructor constructor )
	{
		// Custom constructors keep their own parts. Other constructors load the parts available
		// for this level and model, and the same dictionary is cached in GameFlags under the model
		// ID, overwriting any earlier entry for that model.
		if ( !constructor.IsCustom ) {
			VehicleModelID modelID = constructor.getModelID();

			GameData.Lock();
			try {
				Dictionary<PartType, AvailablePartInfo> parts = GameData.partsAvaiableFor( Module ).getPartsAvaiableFor( GameFlags.levelKey, modelID );
				if ( parts != null ) {
					constructor.SetVehicleParts( parts );
					GameFlags.partsAvaiable[ modelID ] = parts;
				}
			} finally {
				GameData.Unlock();
			}
		}
	}

	private void Step_6_ListSpecialObjects()
	{
	}

	#endregion

	#region Updated steps

	protected virtual void Update()
	{
		// The chronometer advances every frame. The one-shot action, if set, runs after it.
		chronometer.Update();

		if ( ExecuteOnNextUpdate != null ) {
			ExecuteOnNextUpdate();
		}
	}

	public ObjectiveGeneric getObjective( int objectiveID )
	{
		// Numbering here is 1-based, unlike ObjectiveID; any other value returns null.
		switch ( objectiveID ) {
			case 1:
				return levelDetails.objective1;
			case 2:
				return levelDetails.objective2;
			case 3:
				return levelDetails.objective3;
			default:
				return null;
		}
	}
	
	#endregion

	#region Events

	private void OnJoystickFirstUsage( IJoystick j )
	{
		// Delegates to the current state. Only the waiting state reacts, by starting play.
		_state.OnJoystickFirstUsage( j );
	}

	public void OnFinishAllObservations()
	{
		ShowAvisos();
	}

	public void OnFinishCameraObserver( PlayerNumber playerNumber )
	{
		// Decrement first, then test. Once the count reaches zero, the next vehicle with new parts
		// is shown, and the advisories start when there is none.
		if ( ( --cameraObserverLeftCount ) <= 0 )
			if ( !ShowNextVehicle() )
				OnFinishAllObservations();
	}

	public void OnFinishCameraShowParts()
	{
		if ( ( --cameraShowNewPartsLeftCount ) <= 0 )
			if ( !ShowNextVehicle() )
				OnFinishAllObservations();
	}

	private bool ShowNextVehicle()
	{
		// The do-while always advances at least once from the previous index and skips vehicles
		// with no new parts. Example: with index -1 and vehicles [0 parts, 2 parts], it visits 0,
		// skips it and stops at 1. The next call reaches 2, which equals Count, and returns false.
		do {
			vehicleShowIndex++;
		} while ( vehicleShowIndex < vehiclesCreated.Count && vehiclesCreated[ vehicleShowIndex ].getNewParts().Count == 0 );

		if ( vehicleShowIndex < vehiclesCreated.Count ) {
			Vehicle v = vehiclesCreated[ vehicleShowIndex ];
			TurnOnCameraShowNewParts( v );
			// The available parts for this module are saved each time a vehicle's new parts are
			// shown.
			GameData.SavePartsAvaiable( Module );
			return true;
		}
		return false;
	}

	#endregion

	#region Avisos

	private void ShowAvisos()
	{
		// Advises are keyed by GameObject name, so objects sharing a name collapse into one. The
		// sorted dictionary decides the display order by key.
		allAdvises = GameObject.FindObjectsOfType<AvisoSimples>();

		if ( allAdvises != null && allAdvises.Length > 0 ) {
			foreach ( AvisoSimples a in allAdvises ) {
				advisesToShow[ a.gameObject.name ] = a;
			}
		}

		ShowNextAdvise();
	}

	private void ShowNextAdvise()
	{
		try {
			if ( advisesToShow != null && advisesToShow.Count > 0 ) {
				AvisoSimples a = null;

				// Takes the entry with the smallest key and stops. This is how the next advise is
				// picked.
				foreach ( KeyValuePair<string, AvisoSimples> kv in advisesToShow ) {
					a = kv.Value;
					break;
				}

				if ( a!=null ) {
					// An advise whose conditions fail is dropped and the method recurses, so the
					// recursion depth is bounded by the number of advises.
					if ( a.CheckConditions() ) {
						a.Show();
						return;
					} else {
						advisesToShow.Remove( a.gameObject.name );
						ShowNextAdvise();
						return;
					}
				}
			}

			// With nothing left to show, the advises are cleared and controls are requested, which
			// swaps the state and runs Step_8.
			DestroyAllAdvises();
			GameEvents.instance.Trigger_OnReadyToEnableControls();
		} catch ( Exception ) {

		}
	}

	private void OnCloseAdvise( AvisoSimples closedAdvise )
	{
		// Closing an advise removes it by name and continues the chain, so the last close
		// eventually enables controls.
		advisesToShow.Remove( closedAdvise.gameObject.name );
		ShowNextAdvise();
	}

	private void DestroyAllAdvises()
	{
		advisesToShow.Clear();
		allAdvises = null;
	}

	#endregion
	
	#region Enabling Controls

	protected void OnReadyToEnableControls()
	{
		// Building the waiting state runs Step_8 inside its constructor, so controls are prepared
		// as soon as the event fires.
		_state = new LevelController.StateWaitingPlayerActionToStartGame( this );
	}

	private void DestroyObserverPoints()
	{
		PointObserve[] observPoints = GameObject.FindObjectsOfType<PointObserve>();
		if ( observPoints != null && observPoints.Length > 0 ) {
			foreach ( PointObserve po in observPoints ) {
				GameObject.Destroy( po.gameObject );
			}
		}
	}

	/// <summary>
	/// The order is: remove observer points, pick and set up the joystick, activate the menu,
	/// switch the camera to play mode, then announce that controls are ready.
	/// </summary>
	public void Step_8_PreEnablePlayerControl()
	{
		// descartar TODOS os observation points
		DestroyObserverPoints();
		Step_8_1_LoadJoystickToPlayerDetails();
		Step_8_3_SetupPlayerJoystick();
		Step_8_4_ActivateMenu();
		TurnOnCameraPlaying();
		GameEvents.instance.Trigger_OnControlsReady();
	}

	private void Step_8_1_LoadJoystickToPlayerDetails()
	{
		// null == JoystickID.NULL ::: Padrão - Recuperar o joystick das opções do sistema
		joystickID = GameData.PlayerOptions.joystick.GetJoystickID();

		foreach ( IJoystick j in this.joysticksAvaiable ) {
			// Joystick selected by user
			if ( j.getJoystickID() == joystickID ) {
				Step_8_2_PutInPlayerDetails( j );
			} else {
				// Desativa todos os outros tipo de joystick (Player 1 / Player 2 )
				j.enabled = false;
				j.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Put the joystick instance in specific
	/// </summary>
	/// <param name="j">J.</param>
	protected virtual void Step_8_2_PutInPlayerDetails( IJoystick j )
	{
		// Only Player1 joysticks are stored, and each gets the Camera from player 1's camera
		// controller so it has a view to work with.
		if ( j.playerNumber == PlayerNumber.Player1 ) {
			player1Details.joystick = j;
			player1Details.joystick.playerCamera = this.player1Details.cameraController.GetComponent<Camera>();
		}
	}

	protected virtual void Step_8_3_SetupPlayerJoystick()
	{
		this.Step_8_3_1_SetupJoystick( this.player1Details );
	}

	protected void Step_8_3_1_SetupJoystick( PlayerDetails player_Details )
	{
		IJoystick j = player_Details.joystick;

		// The joystick is enabled and its first-usage marker reset before it is bound to the pilot
		// and put in standby. Play itself starts later, from the first-usage event.
		j.enabled = true;
		j.ResetFirstUsage();

		j.SetPilot( player_Details.pilot );
		j.visible = true;
		j.StandBy();
	}

	protected void Step_8_4_ActivateMenu()
	{
		// The component is enabled before Activate is called.
		this.gameMenu.enabled = true;
		gameMenu.Activate();
		GameFlags.showObjectivesInfo = true;
	}

	#endregion
		
	#region Start Game


	public void Step_9_EnablePlayerControl()
	{
		// The joystick is enabled first, rival autopilots follow, then movement monitoring starts,
		// and the start-play event fires last.
		Step_9_1_EnableEachJoystick();
		Step_9_2_EnableOtherPilots_AutoPilot();
		Step_9_3_StartMoveMonitoring();
		Step_9_4_EventStartPlay();
	}

	protected virtual void Step_9_1_EnableEachJoystick()
	{
		player1Details.joystick.Enable();
		// forcar excibição do botões de controle, que podem ter sido desabilitados no inicio
		player1Details.joystick.visible = true;
	}

	private void Step_9_2_EnableOtherPilots_AutoPilot()
	{
		foreach (Pilot plt in otherPilots) {
			// Only rivals with an AutoPilot component start driving. Others stay braked from Step
			// 4.
			AutoPilot ap = plt.GetComponent<AutoPilot>();
			if ( null != ap ) {
				ap.enabled = true;
			}
		}
	}

	protected virtual void Step_9_3_StartMoveMonitoring()
	{
		// The chronometer does not start here. It starts in OnObjectMoves when the monitored head
		// first moves.
		player1_MovesNotifier.SetMonitoring( player1Details.pilot.memberHead );
		player1_MovesNotifier.enabled = true;
	}

	private void Step_9_4_EventStartPlay()
	{
		GameEvents.instance.Trigger_OnStartPlay();
	}

	protected virtual void OnObjectMoves( GameObject who )
	{
		// Only movement of player 1's head starts the chronometer and raises the chronometer-start
		// event. Any other object is ignored.
		if ( who == player1Details.pilot.memberHead) {
			chronometer.Run();
			GameEvents.instance.Trigger_OnChronometerStart();
		}
	}

	#endregion

	#region Finish


	private List<ObjectiveGeneric> GetObjectivesOrdered()
	{
		// The fixed order makes each list index equal the ObjectiveID assigned in step_1_4_3.
		List<ObjectiveGeneric> items = new List<ObjectiveGeneric>();

		items.Add( levelDetails.objective1 );
		items.Add( levelDetails.objective2 );
		items.Add( levelDetails.objective3 );

		return items;
	}

	#endregion

	#region Level Getters

	public Chronometer chronometer = new Chronometer();

	/// <summary>
	/// Filled in Step 4 and used both to choose pilot assignment in Step 5 and to enable autopilots
	/// in Step 9.
	/// </summary>
	private List<Pilot> otherPilots = new List<Pilot>();

	[HideInInspector]
	public JoystickID joystickID = JoystickID.JOYSTICK_1_TouchScreen_TwoHands;
	public List<IJoystick> joysticksAvaiable = new List<IJoystick>();
	/// <summary>
	/// One-shot counters set by the camera starters and decremented by the matching done handlers.
	/// </summary>
	protected int cameraObserverLeftCount;
	protected int cameraShowNewPartsLeftCount;
	[HideInInspector]
	public Player1Details player1Details;

	/// <summary>
	/// The level details.
	/// </summary>
	[HideInInspector]
	public LevelDetails levelDetails;

	[HideInInspector]
	public WhenObjectMovesNotifier player1_MovesNotifier;

	#endregion

	#region Management

	/// <summary>
	/// Selects which module's stored parts data is read and saved. Subclasses can override it for
	/// other modes.
	/// </summary>
	public virtual GameModule Module {
		get { return GameModule.SinglePlayer; }
	}	

	/// <summary>
	/// Both lists are indexed by ObjectiveID and shared with the game menu.
	/// </summary>
	private List<Texture2D> currentObjectivesTextures = new List<Texture2D>();
	private List<Texture2D> currentObjectivesBackTextures = new List<Texture2D>();

	public Texture2D textureObjectiveBack_pend = null;
	public Texture2D textureObjectiveBack_doneBefore = null; // if completed at least once
	public Texture2D textureObjectiveBack_done = null; // if completed by this time

	/// <summary>
	/// Set when a new-part objective completes. SavePoints then persists the available parts.
	/// </summary>
	protected bool flagSavePartsAvaiable = false;
	protected GameMenu gameMenu;

	private List<Vehicle> vehiclesCreated = new List<Vehicle>();
	/// <summary>
	/// Starting at -1 lets the first ShowNextVehicle advance to index 0.
	/// </summary>
	private int vehicleShowIndex = -1;

	private delegate void SimpleFunctionHandler();

	/// <summary>
	/// Invoked on every Update while it is non-null, so any action stored here must clear itself.
	/// </summary>
	private SimpleFunctionHandler ExecuteOnNextUpdate;

	private AvisoSimples[] allAdvises;
	/// <summary>
	/// Holds the advises still waiting to be shown, keyed by GameObject name.
	/// </summary>
	private SortedDictionary<string,AvisoSimples> advisesToShow = new SortedDictionary<string, AvisoSimples>();
	private int avisoIndexShow = 0;

	#endregion

	#region States

	private class StateInitial : IState
	{
		private LevelController _levelController;

		#region IState implementation

		public void OnJoystickFirstUsage( IJoystick j )
		{
		}

		#endregion
	}

	private class StateWaitingPlayerActionToStartGame : IState
	{
		public StateWaitingPlayerActionToStartGame( LevelController lc )
		{
			_levelController = lc;
			this._levelController.Step_8_PreEnablePlayerControl();
		}

		private LevelController _levelController;

		#region IState implementation

		public void OnJoystickFirstUsage( IJoystick j )
		{
			// The state is replaced before Step_9 runs, so any later first-usage event reaches the
			// rolling state and does nothing; Step_9 runs once.
			_levelController._state = new LevelController.StateGameRolling( _levelController );
			_levelController.Step_9_EnablePlayerControl();
		}

		#endregion
	}

	private class StateGameRolling : IState
	{
		public StateGameRolling( LevelController lc )
		{
			_levelController = lc;
		}

		private LevelController _levelController;

		#region IState implementation

		public void OnJoystickFirstUsage( IJoystick j )
		{
		}

		#endregion
	}

	/// <summary>
	/// Each state answers only the joystick first-use event.
	/// </summary>
	private interface IState
	{
		void OnJoystickFirstUsage( IJoystick j );
	}	

	#endregion

	#region Status Checks and Updates

	/// <summary>
	/// Check if mission is completed. It also check if all extras objectives are complete
	/// </summary>
	public void OnObjectiveComplete( ObjectiveGeneric objectiveCompleted )
	{
		Debug.Log( "Completou o objetivo: " + objectiveCompleted.ObjectiveID.ToString() );

		// level1 - Objective1 é o principal
		if ( objectiveCompleted == levelDetails.objective1 ) {
			// O Objetivo1 deve finalizar o Level, a menos que tenha essa opcao desativada
			OnFinish();
		} else if ( objectiveCompleted.finishLevelOnComplete ) {
			// Objetivo 2 termina o level de acordo com a referencia externa
			levelDetails.objective1.objectiveInfo.completed = true;
			OnFinish();
		}

		// level2 verify if is part
		ObjectiveNewPart newPartObjective = objectiveCompleted as ObjectiveNewPart;
		if ( newPartObjective != null ) {
			// show parts only to the next level
			LevelKey next = GameRules.Levels.GetNext( GameFlags.levelKey, LevelTypeFiltering.All );
			int nextNumericKey = GameRules.Levels.getNumericUniqueValueFor( next );

			AvailablePartInfo  newPart = new AvailablePartInfo( newPartObjective.partType, newPartObjective.PartVersion, nextNumericKey );
			GameData.Lock();
			try {
				GameData.partsAvaiableFor(Module).SetPartAvailable( next, newPartObjective.vehicleModelID, newPart );
			} finally {
				GameData.Unlock();
			}

			flagSavePartsAvaiable = true;
		}

		// update texture to show on menu
		Texture2D t = objectiveCompleted.getCurrentTexture(); // show returns the next obj texture
		// Assumes Step_2 built the lists with one entry per objective, so IDs 0 to 2 are valid
		// indexes.
		currentObjectivesTextures[ objectiveCompleted.ObjectiveID ] = t;
		currentObjectivesBackTextures[ objectiveCompleted.ObjectiveID ] = textureObjectiveBack_done;
	}

	public int getObjectivesCompletedCount(){
		List<ObjectiveInfo> infos = this.getObjectiveInfos();

		// Counts completed infos among the three objectives. The result is 0 to 3.
		int counter = 0;
		foreach ( ObjectiveInfo oInfo in infos ) {
			if ( oInfo.completed )
				counter++;
		}

		return counter;
	}

	/// <summary>
	/// Chamado somente quando o objetivo principal (1) é completado
	/// </summary>
	private void OnFinish()
	{
		// require chronometer
		levelDetails.objective1.completeTime = chronometer.Seconds;

		Debug.Log( "FINISH" );		

		// Mostrar informações na tela
		gameMenu.OnFinish();

		// Once this is set, SaveScoreTempBeforeFinishLevel no longer writes or sets the
		// save-on-exit flag.
		GameFlags.levelFinished = true;

		GameEvents.instance.Trigger_OnFinishLevel( this.chronometer.Seconds );
		// After the event: the objectives that report their star at the finish (time limit) are in
		// the temporary score.
		OnFinishLevelActions();
	}

	private void OnFail()
	{
		Debug.Log( "Level Fail" );

		// Mostrar informações na tela
		gameMenu.OnFail();

		OnFinishLevelActions();
		GameEvents.instance.Trigger_OnFailLevel();
	}

	protected virtual void OnFinishLevelActions()
	{
		// parar cronometro
		this.chronometer.Stop();

		// desativar joystick
		if ( null != player1Details.joystick && player1Details.joystick.PilotName != null ) {
			player1Details.joystick.Disable();
			player1Details.joystick.visible = false;

			// Transferir controle para auto-pilot
			AutoPilot ap = player1Details.pilot.GetComponent<AutoPilot>();
			ap.continueAction = PilotAction.Brake;
			ap.enabled = true;
		}

		// desativar efeitos da camera (ajuste de brilho)
		CameraEffect ce = Camera.main.GetComponent<CameraEffect>();
		if ( null != ce ) {
			ce.OnFinish();
		}

		SaveScoreTemp();
	}

	public void SaveOnExitIfNeeded()
	{
		// Only a temporary score saved before the finish sets this flag, so leaving mid-level is
		// what triggers the full save.
		if ( this.flagMustSaveOnExit ) {
			this.Save();
		}
	}

	private bool flagMustSaveOnExit = false;

	public void SaveScoreTempBeforeFinishLevel()
	{
		// After the finish, OnFinishLevelActions has already stored the temporary score, so this
		// only acts while the level is still in progress.
		if ( !GameFlags.levelFinished ) {
			this.SaveScoreTemp();
			this.flagMustSaveOnExit = true;
		}
	}

	protected void SaveScoreTemp()
	{
		LevelScoreTemp t = GameData.LevelScoreTemp;
		t.levelKey = GameFlags.levelKey;
		// A fresh LevelInfo replaces the previous temporary one, then each objective's current
		// info is copied into it before persisting.
		t.levelInfo = new LevelInfo( t.levelKey.levelID );
		
		List<ObjectiveGeneric> objectives = GetObjectivesOrdered();
		foreach ( ObjectiveGeneric o in objectives ) {
			t.levelInfo.UpdateObjectiveInfo( o.objectiveInfo );
		}

		GameData.SaveLevelScoreTemp();
	}

	/// <summary>
	/// Retorna informações sobre os objetivos, como se teria completado ou não.
	/// </summary>
	/// <returns></returns>
	public List<ObjectiveInfo> getObjectiveInfos()
	{
		List<ObjectiveInfo> infos = new List<ObjectiveInfo>();

		foreach ( ObjectiveGeneric o in GetObjectivesOrdered() ) {
			infos.Add( o.objectiveInfo );
		}

		return infos;
	}

	public bool isFinished()
	{
		// Reads only the main objective's flag, which finishing extras also set.
		return levelDetails.objective1.objectiveInfo.completed;
	}

	/// <summary>
	/// Para cada Back Button, Home Button, Retry, Next, etc.
	/// </summary>
	public void Save()
	{
		Debug.Log( "Level.Save()" );
		try {

			// The stored level info is updated in place here. The objectives hold clones made in
			// Step_2, so this merge is how their progress reaches the saved data.
			LevelInfo thisLevelInfo = this.GetThisLevelInfoFromData();
			List<ObjectiveGeneric> objs = GetObjectivesOrdered();

			foreach ( ObjectiveGeneric o in objs ) {
				Debug.Log( "OBJETIVO ------------ VERIFICANDO " + o.gameObject.name );
				// migra as informacoes do objective para o nivel
				thisLevelInfo.UpdateObjectiveInfo( o.objectiveInfo );
			}

			this.SavePoints();
		} catch ( Exception e ) {
			Debug.Log( e.Message );
		}

		Debug.Log( "Level.Save() concluido" );
	}

	/// <summary>
	/// Va para a próxima fase da campanha (1-A, 1-B, 1-C, 2-A, 2-B, 2-C)
	/// </summary>
	public void ToNextLevel()
	{
		Save();

		// A null key means there is no further level, and no scene is loaded.
		LevelKey next = GameRules.Levels.GetNext( GameFlags.levelKey );

		if ( null != next ) {
			// informar a cena 
			string nextName = GameRules.Names.GetLevelName( next );
			SceneManager.LoadSceneUsingLoader( nextName );
		}
	}

	protected virtual void SavePoints()
	{
		// Parts are saved only when a new part was unlocked this run. The temporary score is
		// cleared after the player score is saved, since it is now stored.
		if ( this.flagSavePartsAvaiable ) {
			GameData.SavePartsAvaiable();
		}
		GameData.SavePlayerScore();
		GameData.ClearLevelScoreTemp();
	}

	#endregion

	#region Players Getters

	public virtual PlayerDetails GetPlayerDetails( PlayerNumber playerNumber )
	{
		// Always returns player 1's details whatever number is passed. Overrides can serve more
		// players.
		return this.player1Details;
	}

	public DayPeriod DayPeriod {
		get {
			// Before step_1_1 assigns levelDetails in Awake, this logs the early access and
			// returns MidDay.
			if ( null != this.levelDetails ) {
				return levelDetails.period;
			}

			GameData.Tracer.Write( "***Acessando LevelController.levelDetails quando ainda esta nulo");

			return DayPeriod.MidDay;
		}
	}

	#endregion
}
