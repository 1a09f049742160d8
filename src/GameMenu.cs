/// <summary>
/// Drives the in-level overlay through four states: playing, paused, finished and failed. The
/// current state object sits in menuState. Unity callbacks (Update, OnGUI, OnApplicationPause) and
/// the GameEvents handlers subscribed in Start pass their calls to that state. Each state replaces
/// menuState itself when it moves to another, and its constructor does the entry work: time scale,
/// audio listeners, the paused menu and the objective counters. The objective textures and status
/// lists come in through setObjectivesInfoReferences and are read by index 0 to 2. Nothing is
/// drawn, and finish or fail is not passed on, until Activate has been called.
/// </summary>
public class GameMenu : GUI_BASE {
    [UnityEngine.HideInInspector]
    public string backSceneName;
    /// <summary>
    /// Null until Start creates the first StatePlaying, so every method that passes calls to it
    /// checks for null first. The state classes reassign it to change state.
    /// </summary>
    private GameMenu.IGameMenuState menuState;
    /// <summary>
    /// The *_Apparent rectangles are set in the inspector. CalculateRectangles turns them into the
    /// matching *_Fixed fields, and the drawing code uses only the Fixed ones.
    /// </summary>
    public UnityEngine.Rect buttonSizeApparent_Pause;
    public UnityEngine.Rect buttonSizeApparent_TryAgain;
    public UnityEngine.Rect buttonSizeApparent_NextLevel;
    public UnityEngine.Rect buttonSizeApparent_Exit;
    public UnityEngine.Rect objective1_Apparent;
    /// <summary>
    /// Shows a conquered/target pair. VerifyObjectiveStatus sets the target once with SetNumber2,
    /// and each playing GUI pass sets the conquered value with SetNumber1.
    /// </summary>
    public GUI_TextNumberFraction obj1_TextNumber_current;
    public UnityEngine.Rect objective2_Apparent;
    public GUI_TextNumberFraction obj2_TextNumber_current;
    public UnityEngine.Rect objective3_Apparent;
    public GUI_TextNumberFraction obj3_TextNumber_current;
    /// <summary>
    /// Played at most once, in the finish menu, and only when all three objectives report
    /// completedIdxStar == 1.
    /// </summary>
    public UnityEngine.AudioSource successAudioSource;
    /// <summary>
    /// Set true on the first finish-menu frame after the button delay, whether or not the sound
    /// played, so the all-stars check runs only once.
    /// </summary>
    public bool successAudioSourcePlayed;
    protected UnityEngine.Rect buttonSizeFixed_Pause;
    protected UnityEngine.Rect buttonSizeFixed_TryAgain;
    protected UnityEngine.Rect buttonSizeFixed_NextLevel;
    protected UnityEngine.Rect buttonSizeFixed_Exit;
    private UnityEngine.Vector2 objectiveSizeFixed_Finish;
    private UnityEngine.Vector2 finishPlaqueSizeFixed;
    protected UnityEngine.Rect objective1_Fixed;
    protected UnityEngine.Rect objective2_Fixed;
    protected UnityEngine.Rect objective3_Fixed;
    /// <summary>
    /// Derived from the matching objectiveN_Fixed rectangle, scaled by objectiveImageSizeFactor
    /// around its centre. The objective image is drawn here, on top of the background drawn in
    /// objectiveN_Fixed.
    /// </summary>
    protected UnityEngine.Rect objective1_Image_Fixed;
    protected UnityEngine.Rect objective2_Image_Fixed;
    protected UnityEngine.Rect objective3_Image_Fixed;
    public UnityEngine.Texture2D texturePause;
    public UnityEngine.Texture2D textureResume;
    public UnityEngine.Texture2D textureTryAgain;
    public UnityEngine.Texture2D textureTryAgainPaused;
    public UnityEngine.Texture2D textureAudio0;
    public UnityEngine.Texture2D textureAudio1;
    public UnityEngine.Texture2D textureExit;
    public UnityEngine.Texture2D textureNextLevel;
    public UnityEngine.Texture2D textureFinishPlaque;
    public UnityEngine.Texture2D textureBoardInfo;
    /// <summary>
    /// Copied from the fixed button rectangles at the start of each drawing pass, before the
    /// buttons are drawn.
    /// </summary>
    protected UnityEngine.Rect currentRect_Pause;
    protected UnityEngine.Rect currentRect_TryAgain;
    protected UnityEngine.Rect currentRect_NextLevel;
    protected UnityEngine.Rect currentRect_Exit;
    /// <summary>
    /// This field and the two below are shared references to the caller's lists, read by index 0 to
    /// 2. Any change the caller makes later shows up on the next GUI pass.
    /// </summary>
    [UnityEngine.HideInInspector]
    public System.Collections.Generic.List<UnityEngine.Texture2D> textureObjectives;
    [UnityEngine.HideInInspector]
    public System.Collections.Generic.List<UnityEngine.Texture2D> textureObjectivesBack;
    [UnityEngine.HideInInspector]
    public System.Collections.Generic.List<ObjectiveStatus> objectiveStatusList;
    /// <summary>
    /// Zero means no saved value. StatePaused stores Time.timeScale here. StatePlaying restores it
    /// and resets it to zero, or falls back to 1 when it is zero.
    /// </summary>
    protected float timeScaleBeforPause;
    /// <summary>
    /// Keeps VerifyObjectiveStatus to a single run, so the target numbers are set once per scene.
    /// </summary>
    private bool flag_VerifyObjectiveStatus_once;
    public GameMenu_Paused menu_paused;
    /// <summary>
    /// Taken from the main camera in Start. Both the paused and playing states fetch it again if it
    /// is null before they toggle it.
    /// </summary>
    protected UnityEngine.AudioListener AudioListenerPlaying;
    public UnityEngine.AudioListener AudioListenerPause;
    public UnityEngine.AudioSource AudioSourcePlaying;
    public UnityEngine.AudioSource AudioSourceFinish;
    public CameraController cameraController;
    /// <summary>
    /// Cleared when the game enters the paused state.
    /// </summary>
    protected ObjectiveGeneric objectiveSelected;
    /// <summary>
    /// Only Activate sets this. Until then OnGUI draws nothing, and OnFinish and OnFail are
    /// ignored.
    /// </summary>
    protected bool menuActive;
    protected bool nextLevelExists;
    /// <summary>
    /// Start forces this to true on the Windows editor and player. On other platforms the inspector
    /// value decides whether Update passes key handling to the state.
    /// </summary>
    public bool processKeys;
    /// <summary>
    /// realtimeSinceStartup stamp, so the objectives window keeps running when Time.timeScale
    /// changes. It is reset on objective events and whenever StatePlaying starts.
    /// </summary>
    private float showingObjectivesSince;
    private float intervalShowingObjectives;
    public bool MenuPlayingEnable = true;
    public bool showPointsOnPlaying = true;
    /// <summary>
    /// When this is false, objectives show only within maxTimeShowingObjectives seconds of the last
    /// reset. For example, a reset at t=10 with the default 5 keeps them visible until t=15.
    /// </summary>
    public bool alwaysShowObjectives = true;
    public float maxTimeShowingObjectives = 5f;
    public float objectiveImageSizeFactor = 1f;
    /// <summary>
    /// With the defaults the plaque starts at y=-280 with height 280, so it sits just above the top
    /// edge. It slides to y=0 (the final rectangle below) as the finish progress moves from 0 to 1.
    /// </summary>
    public UnityEngine.Rect finishPlaqueInitial_Apparent = new UnityEngine.Rect(120f, -280f, 480f, 280f);
    public UnityEngine.Rect finishPlaqueFinal_Apparent = new UnityEngine.Rect(120f, 0f, 480f, 280f);
    private UnityEngine.Rect finishPlaqueInitial_Fixed = default(UnityEngine.Rect);
    private UnityEngine.Rect finishPlaqueFinal_Fixed = default(UnityEngine.Rect);
    private UnityEngine.Rect finishPlaqueCurrent = default(UnityEngine.Rect);
    /// <summary>
    /// Each objective's initial and final rectangles share x and size and differ only in y (-93 to
    /// 186 by default), so the icon drops straight down with the plaque.
    /// </summary>
    public UnityEngine.Rect finishObjective1Initial_Apparent = new UnityEngine.Rect(365f, -93f, 70f, 70f);
    public UnityEngine.Rect finishObjective1Final_Apparent = new UnityEngine.Rect(365f, 186f, 70f, 70f);
    /// <summary>
    /// Defaults to an all-zero rectangle, so the star stays invisible unless the inspector gives it
    /// a size.
    /// </summary>
    public UnityEngine.Rect finishObjective1Star_Apparent = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective1Initial_Fixed = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective1Final_Fixed = default(UnityEngine.Rect);
    /// <summary>
    /// Interpolated background rectangle for objective 1 on the finish plaque.
    /// finishObjective1Current is the image rectangle derived from it each frame.
    /// </summary>
    private UnityEngine.Rect finishObjective1Current_Back = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective1Current = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective1Star_Fixed = default(UnityEngine.Rect);
    public UnityEngine.Rect finishObjective2Initial_Apparent = new UnityEngine.Rect(300f, -93f, 70f, 70f);
    public UnityEngine.Rect finishObjective2Final_Apparent = new UnityEngine.Rect(300f, 186f, 70f, 70f);
    public UnityEngine.Rect finishObjective2Star_Apparent = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective2Initial_Fixed = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective2Final_Fixed = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective2Current_Back = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective2Current = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective2Star_Fixed = default(UnityEngine.Rect);
    public UnityEngine.Rect finishObjective3Initial_Apparent = new UnityEngine.Rect(500f, -93f, 70f, 70f);
    public UnityEngine.Rect finishObjective3Final_Apparent = new UnityEngine.Rect(500f, 186f, 70f, 70f);
    public UnityEngine.Rect finishObjective3Star_Apparent = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective3Initial_Fixed = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective3Final_Fixed = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective3Current_Back = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective3Current = default(UnityEngine.Rect);
    private UnityEngine.Rect finishObjective3Star_Fixed = default(UnityEngine.Rect);
    /// <summary>
    /// Finish timeline in seconds since the finish. The plaque enters over this interval. Objective
    /// 1 appears after finishWaitToShowPoints, each further objective finishIntervalBetweenPoints
    /// later, and the buttons and stars after finishWaitToShowButtons.
    /// </summary>
    public float finishIntervalEntering = 4f;
    public float finishWaitToShowPoints = 2f;
    public float finishIntervalBetweenPoints = 1f;
    public float finishWaitToShowButtons = 5f;
    public float changeSizePlaying = 0.05f;
    public float changeSpeed_Playing = 1f;
    private float signal = 1f;
    /// <summary>
    /// Indexed by each objective's completedIdxStar, so that value must be 0 or 1 for this
    /// two-element array.
    /// </summary>
    public UnityEngine.Texture2D[] textureFinishStart = new UnityEngine.Texture2D[2];
    public UnityEngine.GUIStyle buttonsStyle = new UnityEngine.GUIStyle();
    public UnityEngine.GUIStyle textSytle = new UnityEngine.GUIStyle();
    /// <summary>
    /// One star animation per objective, indexed 0 to 2. The GUI methods call Animate to start one
    /// and ExternalOnGUI to draw it.
    /// </summary>
    public GUIAnimated[] guiEstrelasObj = new GUIAnimated[3];
    public UnityEngine.ScaleMode scaleMode = UnityEngine.ScaleMode.ScaleToFit;
    /// <summary>
    /// These flags let each finish-menu star animation start only once, even though the finish menu
    /// is drawn every GUI pass.
    /// </summary>
    private bool firstShowObj1 = true;
    private bool firstShowObj2 = true;
    private bool firstShowObj3 = true;
    /// <summary>
    /// Stores the three list references without copying them. Call this before objectives are
    /// drawn. Until then, the playing menu skips objectives because textureObjectives is null.
    /// </summary>
    public virtual void setObjectivesInfoReferences(System.Collections.Generic.List<UnityEngine.Texture2D> ref_textureObjectives, System.Collections.Generic.List<UnityEngine.Texture2D> ref_textureObjectivesBack, System.Collections.Generic.List<ObjectiveStatus> ref_objectiveStatusList) {
        textureObjectives = ref_textureObjectives;
        textureObjectivesBack = ref_textureObjectivesBack;
        objectiveStatusList = ref_objectiveStatusList;
    }
    /// <summary>
    /// Puts each numeric objective's target into the second number of its counter on the first call
    /// only. It assumes objectiveStatusList has at least three entries.
    /// </summary>
    private void VerifyObjectiveStatus() {
        if (flag_VerifyObjectiveStatus_once) {
            return;
        }
        flag_VerifyObjectiveStatus_once = true;
        if (objectiveStatusList[0].hasNumericInfo) {
            obj1_TextNumber_current.SetNumber2(objectiveStatusList[0].numericValueTarget);
        }
        if (objectiveStatusList[1].hasNumericInfo) {
            obj2_TextNumber_current.SetNumber2(objectiveStatusList[1].numericValueTarget);
        }
        if (objectiveStatusList[2].hasNumericInfo) {
            obj3_TextNumber_current.SetNumber2(objectiveStatusList[2].numericValueTarget);
        }
    }
    public void Activate() {
        menuActive = true;
    }
    /// <summary>
    /// Passed to the current state. Only StatePlaying reacts: when the app goes to the background
    /// it enters the paused state, and it does not resume on its own when the app comes back.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (menuState != null) {
            menuState.OnApplicationPause(pauseStatus);
        }
    }
    /// <summary>
    /// Throws a UnityException naming the first required reference that is missing, which stops
    /// Start before any state exists. AudioListenerPlaying is included, so it must be fetched
    /// before this runs.
    /// </summary>
    private void PreValidade() {
        if (menu_paused == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [menu_paused]");
        }
        if (cameraController == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [cameraController]");
        }
        if (texturePause == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [texturePause]");
        }
        if (textureResume == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureResume]");
        }
        if (textureNextLevel == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureNextLevel]");
        }
        if (textureTryAgain == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureTryAgain]");
        }
        if (textureTryAgainPaused == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureTryAgainPaused]");
        }
        if (textureAudio0 == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureAudio0]");
        }
        if (textureAudio1 == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureAudio1]");
        }
        if (textureExit == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureExit]");
        }
        if (textureFinishPlaque == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureFinishPlaque]");
        }
        if (textureBoardInfo == null) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [textureBoardInfo]");
        }
        if (null == AudioListenerPlaying) {
            throw new UnityEngine.UnityException("O script [GameMenu] exige que a camera principal tenha um  AudioListener");
        }
        if (null == AudioListenerPause) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [AudioListenerPause]");
        }
        if (null == obj1_TextNumber_current) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [objective1_TextNumber]");
        }
        if (null == obj2_TextNumber_current) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [objective2_TextNumber]");
        }
        if (null == obj3_TextNumber_current) {
            throw new UnityEngine.UnityException("No script [GameMenu] defina o [objective3_TextNumber]");
        }
    }
    /// <summary>
    /// The event subscriptions happen before validation. The main camera's AudioListener is fetched
    /// before PreValidade checks it. Then the pause listener and paused menu are switched off, and
    /// the first StatePlaying is created with firstTime true.
    /// </summary>
    protected override void Start() {
        base.Start();
        CheckNextLevelExists();
        GameEvents.instance.OnObjectiveCompleted += OnObjectiveCompleted;
        GameEvents.instance.OnObjectiveStatusChanged += OnObjectiveStatusChanged;
        GameEvents.instance.OnResumeRequired += OnResumeRequired;
        GameEvents.instance.OnPauseRequired += OnPauseRequired;
        AudioListenerPlaying = UnityEngine.Camera.main.GetComponent<UnityEngine.AudioListener>();
        PreValidade();
        AudioListenerPause.enabled = false;
        menu_paused.enabled = false;
        // Uses the name of the scene that is loaded now, so this value belongs to the current
        // level.
        backSceneName = GameRules.Names.GetBackSceneForLevel(UnityEngine.Application.loadedLevelName);
        // Time scale is reset here because timeScaleBeforPause is still zero, so the StatePlaying
        // constructor sets Time.timeScale to 1 and switches on the playing listener and the
        // counters.
        menuState = new GameMenu.StatePlaying(this, true);
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer) {
            processKeys = true;
        }
    }
    /// <summary>
    /// Converts each inspector rectangle to screen rectangles. The pause button keeps its aspect
    /// ratio. Try-again and exit also scale their top. The next-level button is anchored to the
    /// bottom right, and the finish-plaque and objective rectangles to the top centre.
    /// </summary>
    protected override void CalculateRectangles() {
        buttonSizeFixed_Pause = GUI_BASE.CalculateProporcional_KeepAspect(buttonSizeApparent_Pause);
        buttonSizeFixed_TryAgain = GUI_BASE.CalculateProporcional_KeepAspect_TopProporcional(buttonSizeApparent_TryAgain);
        buttonSizeFixed_Exit = GUI_BASE.CalculateProporcional_KeepAspect_TopProporcional(buttonSizeApparent_Exit);
        buttonSizeFixed_NextLevel = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(buttonSizeApparent_NextLevel, GUI_BASE.HorizontalAlignment.Right, GUI_BASE.VerticalAlignment.Bottom);
        finishPlaqueInitial_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishPlaqueInitial_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishPlaqueFinal_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishPlaqueFinal_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective1Initial_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective1Initial_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective2Initial_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective2Initial_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective3Initial_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective3Initial_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective1Final_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective1Final_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective2Final_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective2Final_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective3Final_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective3Final_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective1Star_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective1Star_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective2Star_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective2Star_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        finishObjective3Star_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(finishObjective3Star_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        objective1_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(objective1_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        objective2_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(objective2_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        objective3_Fixed = GUI_BASE.CalculateProporcional_KeepAspect_AdjustPosForNewAspect(objective3_Apparent, GUI_BASE.HorizontalAlignment.Center, GUI_BASE.VerticalAlignment.Top);
        // These must come after the objectiveN_Fixed assignments above, because each image
        // rectangle is derived from its objective rectangle.
        objective1_Image_Fixed = CalculateProporcional_KeepCenter(ref objective1_Fixed, objectiveImageSizeFactor);
        objective2_Image_Fixed = CalculateProporcional_KeepCenter(ref objective2_Fixed, objectiveImageSizeFactor);
        objective3_Image_Fixed = CalculateProporcional_KeepCenter(ref objective3_Fixed, objectiveImageSizeFactor);
    }
    /// <summary>
    /// Removes the four handlers added in Start, so later GameEvents raises do not call into this
    /// destroyed component.
    /// </summary>
    private void OnDestroy() {
        GameEvents.instance.OnObjectiveCompleted -= OnObjectiveCompleted;
        GameEvents.instance.OnObjectiveStatusChanged -= OnObjectiveStatusChanged;
        GameEvents.instance.OnResumeRequired -= OnResumeRequired;
        GameEvents.instance.OnPauseRequired -= OnPauseRequired;
    }
    /// <summary>
    /// Restarts the objectives display window and then tries the star animation for the completed
    /// objective.
    /// </summary>
    protected virtual void OnObjectiveCompleted(ObjectiveGeneric objectiveControl) {
        ShowNowObjectivesOnPlaying();
        ObjectiveCompleteAnimation(objectiveControl);
    }
    protected virtual void OnObjectiveStatusChanged(ObjectiveGeneric objectiveControl) {
        ShowNowObjectivesOnPlaying();
    }
    /// <summary>
    /// Uses ObjectiveID directly as an index into guiEstrelasObj. ID 0 returns at once, so only IDs
    /// 1 and 2 can animate here when the array is long enough. ID 1, for example, centres the star
    /// on objective2_Fixed, scaled 2.6 times, and loops once at 0.06 s per frame.
    /// </summary>
    protected virtual void ObjectiveCompleteAnimation(ObjectiveGeneric objectiveControl) {
        int objectiveId = objectiveControl.ObjectiveID;
        if (objectiveId == 0) {
            return;
        }
        // Skips IDs with no matching entry in the array, which avoids an index error.
        if (guiEstrelasObj.Length > objectiveId) {
            GUIAnimated starAnimation = guiEstrelasObj[objectiveId];
            if (starAnimation != null) {
                UnityEngine.Rect objectiveRect = new UnityEngine.Rect();
                switch (objectiveId) {
                case 0:
                    objectiveRect = objective1_Fixed;
                    break;
                case 1:
                    objectiveRect = objective2_Fixed;
                    break;
                case 2:
                    objectiveRect = objective3_Fixed;
                    break;
                }
                starAnimation.interval = 0.06f;
                starAnimation.looping = true;
                starAnimation.loopingMaxCount = 1;
                starAnimation.rectFixed = CalculateProporcional_KeepCenter(ref objectiveRect, 2.6f);
                starAnimation.Animate();
            }
        }
    }
    /// <summary>
    /// Key handling runs through Update, so it stops whenever this component is disabled, as it is
    /// during pause.
    /// </summary>
    private void Update() {
        ProcessKeys();
    }
    public void ProcessKeys() {
        if (processKeys && menuState != null) {
            menuState.ProcessKeys();
        }
    }
    /// <summary>
    /// The current state decides what to draw: the playing overlay, the finish or fail menu, or
    /// nothing while paused.
    /// </summary>
    private void OnGUI() {
        if (menuActive && menuState != null) {
            menuState.OnGUI();
        }
    }
    /// <summary>
    /// Handler for GameEvents.OnResumeRequired. Only StatePaused acts, by switching back to
    /// playing.
    /// </summary>
    public void OnResumeRequired() {
        if (menuState != null) {
            menuState.Resume();
        }
    }
    /// <summary>
    /// Handler for GameEvents.OnPauseRequired. StatePlaying enters the paused state, and
    /// StateFinish ignores it.
    /// </summary>
    public void OnPauseRequired() {
        if (menuState != null) {
            menuState.Pause();
        }
    }
    /// <summary>
    /// Only StatePlaying moves to StateFinish. The other states ignore the call, so a second finish
    /// or a finish after a fail has no effect.
    /// </summary>
    public void OnFinish() {
        if (menuActive && menuState != null) {
            menuState.OnFinish();
        }
    }
    public void OnFail() {
        if (menuActive && menuState != null) {
            menuState.OnFail();
        }
    }
    /// <summary>
    /// Sets nextLevelExists only when GameRules returns a next level and its scene can be loaded.
    /// Otherwise the flag stays false and the finish menu draws no Next Level button.
    /// </summary>
    protected virtual void CheckNextLevelExists() {
        LevelKey currentLevel = GameFlags.levelKey;
        LevelKey nextLevel = GameRules.Levels.GetNext(currentLevel);
        if (nextLevel != null) {
            string nextLevelName = GameRules.Names.GetLevelName(nextLevel);
            if (UnityEngine.Application.CanStreamedLevelBeLoaded(nextLevelName)) {
                nextLevelExists = true;
            }
        }
    }
    /// <summary>
    /// Restarts the window in which objectives stay visible when alwaysShowObjectives is off.
    /// </summary>
    public void ShowNowObjectivesOnPlaying() {
        showingObjectivesSince = UnityEngine.Time.realtimeSinceStartup;
    }
    private float CalculateIntervalShowingObjectives() {
        return UnityEngine.Time.realtimeSinceStartup - showingObjectivesSince;
    }
    /// <summary>
    /// Draws the pause and try-again buttons first. A click returns at once, so nothing else is
    /// drawn in that pass. Objectives need at least three textures. Backgrounds are drawn before
    /// images, then the counters, then star animations 1 and 2.
    /// </summary>
    public virtual void ShowPlayingMenu_OnGUI(float stateTime) {
        currentRect_Pause = buttonSizeFixed_Pause;
        currentRect_TryAgain = buttonSizeFixed_TryAgain;
        if (MenuPlayingEnable) {
            // menuState.Pause replaces the state with StatePaused, whose constructor pauses the
            // game and disables this component.
            if (UnityEngine.GUI.Button(currentRect_Pause, texturePause, buttonsStyle)) {
                menuState.Pause();
                return;
            }
            if (UnityEngine.GUI.Button(currentRect_TryAgain, textureTryAgain, buttonsStyle)) {
                // Saves only if the level controller needs it, then reloads the current scene.
                TryAgainActions();
                return;
            }
        }
        // Count > 2 guarantees indices 0 to 2 in textureObjectives. textureObjectivesBack and
        // objectiveStatusList are indexed the same way from here on.
        if (showPointsOnPlaying && textureObjectives != null && textureObjectives.Count > 2) {
            intervalShowingObjectives = CalculateIntervalShowingObjectives();
            // When MenuPlayingEnable is false, objectives are hidden no matter how the timer
            // stands.
            bool showObjectives = MenuPlayingEnable && (alwaysShowObjectives || intervalShowingObjectives < maxTimeShowingObjectives);
            if (showObjectives) {
                UnityEngine.GUI.DrawTexture(objective1_Fixed, textureObjectivesBack[0]);
                UnityEngine.GUI.DrawTexture(objective2_Fixed, textureObjectivesBack[1]);
                UnityEngine.GUI.DrawTexture(objective3_Fixed, textureObjectivesBack[2]);
                UnityEngine.GUI.DrawTexture(objective1_Image_Fixed, textureObjectives[0], scaleMode);
                UnityEngine.GUI.DrawTexture(objective2_Image_Fixed, textureObjectives[1], scaleMode);
                UnityEngine.GUI.DrawTexture(objective3_Image_Fixed, textureObjectives[2], scaleMode);
            }
            // Runs even when objectives are hidden, so the targets are in place when they next
            // appear.
            VerifyObjectiveStatus();
            if (showObjectives) {
                if (objectiveStatusList[0].hasNumericInfo) {
                    obj1_TextNumber_current.SetNumber1(objectiveStatusList[0].numericValueConquered);
                    obj1_TextNumber_current.OnGUI_ManualCall();
                }
                if (objectiveStatusList[1].hasNumericInfo) {
                    obj2_TextNumber_current.SetNumber1(objectiveStatusList[1].numericValueConquered);
                    obj2_TextNumber_current.OnGUI_ManualCall();
                }
                if (objectiveStatusList[2].hasNumericInfo) {
                    obj3_TextNumber_current.SetNumber1(objectiveStatusList[2].numericValueConquered);
                    obj3_TextNumber_current.OnGUI_ManualCall();
                }
            }
            if (showObjectives) {
                // Only animations 1 and 2 are drawn here, which matches
                // ObjectiveCompleteAnimation, where only IDs 1 and 2 start an animation.
                guiEstrelasObj[1].ExternalOnGUI();
                guiEstrelasObj[2].ExternalOnGUI();
            }
        }
    }
    /// <summary>
    /// Shared by the playing try-again button and the paused F1 key. It saves only if needed,
    /// unlike the finish-menu retry, which always calls Save.
    /// </summary>
    protected void TryAgainActions() {
        GameFlags.LevelController.SaveOnExitIfNeeded();
        SceneManager.ReloadCurrentScene();
    }
    /// <summary>
    /// Used by StateFinish. StateFail calls the two-argument overload with false to hide the Next
    /// Level button.
    /// </summary>
    public void ShowFinishMenu(float timeSinceFinish) {
        ShowFinishMenu(timeSinceFinish, true);
    }
    /// <summary>
    /// Each pass rebuilds the finish screen from timeSinceFinish alone, so the animation depends
    /// only on elapsed real time. The only lasting state is the once-only star and sound flags.
    /// </summary>
    public virtual void ShowFinishMenu(float timeSinceFinish, bool nextLevelButton) {
        UnityEngine.ScaleMode imageScaleMode = UnityEngine.ScaleMode.ScaleToFit;
        // Buttons respond only after the button delay. Each click returns at once, so the rest of
        // the menu is not drawn in that pass.
        if (timeSinceFinish > finishWaitToShowButtons) {
            currentRect_TryAgain = buttonSizeFixed_TryAgain;
            currentRect_NextLevel = buttonSizeFixed_NextLevel;
            currentRect_Exit = buttonSizeFixed_Exit;
            if (UnityEngine.GUI.Button(currentRect_TryAgain, textureTryAgainPaused, buttonsStyle)) {
                GameFlags.LevelController.Save();
                SceneManager.ReloadCurrentScene();
                return;
            }
            // Thanks to short-circuit evaluation, GUI.Button is never called, so no button is
            // drawn, when there is no next level or the caller turned the button off.
            if (nextLevelExists && nextLevelButton && UnityEngine.GUI.Button(currentRect_NextLevel, textureNextLevel, buttonsStyle)) {
                GameFlags.LevelController.ToNextLevel();
                return;
            }
            if (UnityEngine.GUI.Button(currentRect_Exit, textureExit, buttonsStyle)) {
                GameFlags.LevelController.Save();
                SceneManager.LoadSceneUsingLoader(backSceneName);
                return;
            }
        }
        // The plaque and every objective icon share this progress. With the defaults, t=2 gives
        // 0.5, and progress passes 1 after 4 seconds.
        float progress = timeSinceFinish / finishIntervalEntering;
        RectLerp(ref finishPlaqueInitial_Fixed, ref finishPlaqueFinal_Fixed, ref finishPlaqueCurrent, progress);
        UnityEngine.GUI.DrawTexture(finishPlaqueCurrent, textureFinishPlaque);
        // Objective 1 appears after 2 s. It uses the shared progress, so it enters already partway
        // along: at t=2 its y is halfway between -93 and 186 in apparent units.
        if (timeSinceFinish > finishWaitToShowPoints) {
            RectLerp(ref finishObjective1Initial_Fixed, ref finishObjective1Final_Fixed, ref finishObjective1Current_Back, progress);
            CalculateProporcional_KeepCenter(ref finishObjective1Current_Back, objectiveImageSizeFactor, ref finishObjective1Current);
            UnityEngine.GUI.DrawTexture(finishObjective1Current_Back, textureObjectivesBack[0]);
            UnityEngine.GUI.DrawTexture(finishObjective1Current, textureObjectives[0], imageScaleMode);
            if (objectiveStatusList[0].hasNumericInfo) {
                // Puts the counter's anchor at the horizontal centre of the icon's bottom edge,
                // recomputes its rectangles and enables it, since finish and fail disabled all
                // counters.
                obj1_TextNumber_current.textRect_Fixed.x = finishObjective1Current.x + finishObjective1Current.width / 2f;
                obj1_TextNumber_current.textRect_Fixed.y = finishObjective1Current.y + finishObjective1Current.height;
                obj1_TextNumber_current.CalcRectangles();
                obj1_TextNumber_current.enabled = true;
                obj1_TextNumber_current.OnGUI_ManualCall();
            }
            // With the defaults, objective 2 appears after t=3 and objective 3 (the nested check
            // below) after t=4.
            if (timeSinceFinish - finishWaitToShowPoints > finishIntervalBetweenPoints) {
                RectLerp(ref finishObjective2Initial_Fixed, ref finishObjective2Final_Fixed, ref finishObjective2Current_Back, progress);
                CalculateProporcional_KeepCenter(ref finishObjective2Current_Back, objectiveImageSizeFactor, ref finishObjective2Current);
                UnityEngine.GUI.DrawTexture(finishObjective2Current_Back, textureObjectivesBack[1]);
                UnityEngine.GUI.DrawTexture(finishObjective2Current, textureObjectives[1], imageScaleMode);
                if (objectiveStatusList[1].hasNumericInfo) {
                    obj2_TextNumber_current.textRect_Fixed.x = finishObjective2Current.x + finishObjective2Current.width / 2f;
                    obj2_TextNumber_current.textRect_Fixed.y = finishObjective2Current.y + finishObjective2Current.height;
                    obj2_TextNumber_current.CalcRectangles();
                    obj2_TextNumber_current.enabled = true;
                    obj2_TextNumber_current.OnGUI_ManualCall();
                }
                if (timeSinceFinish - finishWaitToShowPoints > finishIntervalBetweenPoints * 2f) {
                    RectLerp(ref finishObjective3Initial_Fixed, ref finishObjective3Final_Fixed, ref finishObjective3Current_Back, progress);
                    CalculateProporcional_KeepCenter(ref finishObjective3Current_Back, objectiveImageSizeFactor, ref finishObjective3Current);
                    UnityEngine.GUI.DrawTexture(finishObjective3Current_Back, textureObjectivesBack[2]);
                    UnityEngine.GUI.DrawTexture(finishObjective3Current, textureObjectives[2], imageScaleMode);
                    if (objectiveStatusList[2].hasNumericInfo) {
                        obj3_TextNumber_current.textRect_Fixed.x = finishObjective3Current.x + finishObjective3Current.width / 2f;
                        obj3_TextNumber_current.textRect_Fixed.y = finishObjective3Current.y + finishObjective3Current.height;
                        obj3_TextNumber_current.CalcRectangles();
                        obj3_TextNumber_current.enabled = true;
                        obj3_TextNumber_current.OnGUI_ManualCall();
                    }
                }
            }
        }
        // With the defaults, star 1 is drawn from t=5, star 2 from t=5.5 and star 3 from t=6.
        if (timeSinceFinish > finishWaitToShowButtons) {
            // completedIdxStar picks the star texture. A value of 1 also triggers the one-time
            // burst animation below.
            UnityEngine.GUI.DrawTexture(finishObjective1Star_Fixed, textureFinishStart[objectiveStatusList[0].completedIdxStar], imageScaleMode);
            if (firstShowObj1 && objectiveStatusList[0].completedIdxStar == 1) {
                firstShowObj1 = false;
                GUIAnimated starAnimation1 = guiEstrelasObj[0];
                // The burst is three times the star's size around its centre and plays once
                // without looping.
                starAnimation1.rectFixed = CalculateProporcional_KeepCenter(ref finishObjective1Star_Fixed, 3f);
                starAnimation1.looping = false;
                starAnimation1.loopingMaxCount = 0;
                starAnimation1.interval = 0.06f;
                starAnimation1.Animate();
            }
            if (timeSinceFinish - finishWaitToShowButtons > 0.5f) {
                UnityEngine.GUI.DrawTexture(finishObjective2Star_Fixed, textureFinishStart[objectiveStatusList[1].completedIdxStar], imageScaleMode);
                if (firstShowObj2 && objectiveStatusList[1].completedIdxStar == 1) {
                    firstShowObj2 = false;
                    GUIAnimated starAnimation2 = guiEstrelasObj[1];
                    starAnimation2.rectFixed = CalculateProporcional_KeepCenter(ref finishObjective2Star_Fixed, 3f);
                    starAnimation2.looping = false;
                    starAnimation2.loopingMaxCount = 0;
                    starAnimation2.interval = 0.06f;
                    starAnimation2.Animate();
                }
            }
            if (timeSinceFinish - finishWaitToShowButtons > 1f) {
                UnityEngine.GUI.DrawTexture(finishObjective3Star_Fixed, textureFinishStart[objectiveStatusList[2].completedIdxStar], imageScaleMode);
                if (firstShowObj3 && objectiveStatusList[2].completedIdxStar == 1) {
                    firstShowObj3 = false;
                    GUIAnimated starAnimation3 = guiEstrelasObj[2];
                    starAnimation3.rectFixed = CalculateProporcional_KeepCenter(ref finishObjective3Star_Fixed, 3f);
                    starAnimation3.looping = false;
                    starAnimation3.loopingMaxCount = 0;
                    starAnimation3.interval = 0.06f;
                    starAnimation3.Animate();
                }
            }
            // Checked once, on the first pass after the button delay. The sound plays only if all
            // three objectives have completedIdxStar == 1.
            if (!successAudioSourcePlayed) {
                if (null != successAudioSource && objectiveStatusList[0].completedIdxStar == 1 && objectiveStatusList[1].completedIdxStar == 1 && objectiveStatusList[2].completedIdxStar == 1) {
                    successAudioSource.Play();
                }
                successAudioSourcePlayed = true;
            }
            // All three animations are drawn on each pass after the delay, including ones that
            // were never started.
            guiEstrelasObj[0].ExternalOnGUI();
            guiEstrelasObj[1].ExternalOnGUI();
            guiEstrelasObj[2].ExternalOnGUI();
        }
    }
    /// <summary>
    /// Base for the states. Every handler defaults to doing nothing, so each state overrides only
    /// the events it reacts to. It holds a reference back to the menu, whose private fields the
    /// nested states change directly.
    /// </summary>
    private abstract class GameMenuState : GameMenu.IGameMenuState {
        protected GameMenu _gameMenu;
        public GameMenuState(GameMenu gameMenu) {
            _gameMenu = gameMenu;
        }
        public virtual void Pause() {
        }
        public virtual void Resume() {
        }
        public virtual void OnFinish() {
        }
        public virtual void OnFail() {
        }
        public virtual void OnGUI() {
        }
        public virtual void OnApplicationPause(bool pauseStatus) {
        }
        public virtual void ProcessKeys() {
        }
        /// <summary>
        /// Seconds spent in the state. The base returns 0 for states that do not track it.
        /// </summary>
        public virtual float stateTime {
            get {
                return 0f;
            }
        }
    }
    /// <summary>
    /// Entering pause is done entirely by the constructor, so creating this object is what pauses
    /// the game.
    /// </summary>
    private class StatePaused : GameMenu.GameMenuState {
        private float timeOnPaused;
        public StatePaused(GameMenu gameMenu) : base(gameMenu) {
            timeOnPaused = UnityEngine.Time.realtimeSinceStartup;
            // Captured before GameFlags.PauseGame runs. StatePlaying restores this value on
            // resume.
            _gameMenu.timeScaleBeforPause = UnityEngine.Time.timeScale;
            GameFlags.PauseGame();
            if (null == _gameMenu.AudioListenerPlaying) {
                _gameMenu.AudioListenerPlaying = UnityEngine.Camera.main.GetComponent<UnityEngine.AudioListener>();
            }
            _gameMenu.AudioListenerPlaying.enabled = false;
            _gameMenu.AudioListenerPause.enabled = true;
            // Paused volume is the master volume times the paused-music factor. For example, 0.8 ×
            // 0.5 gives 0.4.
            UnityEngine.AudioListener.volume = GameData.PlayerOptions.volume.Master * GameData.PlayerOptions.volume.MusicPaused;
            _gameMenu.cameraController.OnPause();
            _gameMenu.objectiveSelected = null;
            _gameMenu.menu_paused.Enable();
            // A disabled component gets no Update or OnGUI calls from Unity, so while paused this
            // menu draws nothing itself. Its F1 handling runs only if something calls the public
            // ProcessKeys.
            _gameMenu.enabled = false;
            _gameMenu.obj1_TextNumber_current.enabled = false;
            _gameMenu.obj2_TextNumber_current.enabled = false;
            _gameMenu.obj3_TextNumber_current.enabled = false;
            // Raised after all pause setup is done, so listeners see the game already paused.
            GameEvents.instance.Trigger_OnPause();
        }
        public override float stateTime {
            get {
                return UnityEngine.Time.realtimeSinceStartup - timeOnPaused;
            }
        }
        /// <summary>
        /// The new StatePlaying, created with firstTime false, restores time scale, audio and this
        /// component before OnResume is raised.
        /// </summary>
        public override void Resume() {
            _gameMenu.menuState = new GameMenu.StatePlaying(_gameMenu, false);
            GameEvents.instance.Trigger_OnResume();
        }
        public override void OnFinish() {
        }
        public override void OnGUI() {
        }
        public override void ProcessKeys() {
            // F1 is ignored for the first second of pause, then it retries the level through
            // TryAgainActions.
            if (stateTime > 1f && UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.F1)) {
                _gameMenu.TryAgainActions();
            }
        }
    }
    /// <summary>
    /// Entering play is done in the constructor. It restores time scale, switches the audio
    /// listeners back, hides the paused menu, re-enables this component and the counters, and
    /// restarts the objectives window.
    /// </summary>
    private class StatePlaying : GameMenu.GameMenuState {
        private float startTimeState;
        private bool _firstTime;
        private float lastBackPressTime;
        public StatePlaying(GameMenu gameMenu, bool firstTime) : base(gameMenu) {
            _firstTime = firstTime;
            startTimeState = UnityEngine.Time.realtimeSinceStartup;
            // A saved scale of 0.5, for example, is restored and the saved value cleared. If
            // nothing was saved, time runs at normal speed, 1.
            if (_gameMenu.timeScaleBeforPause != 0f) {
                UnityEngine.Time.timeScale = _gameMenu.timeScaleBeforPause;
                _gameMenu.timeScaleBeforPause = 0f;
            } else {
                UnityEngine.Time.timeScale = 1f;
            }
            if (null == _gameMenu.AudioListenerPlaying) {
                _gameMenu.AudioListenerPlaying = UnityEngine.Camera.main.GetComponent<UnityEngine.AudioListener>();
            }
            _gameMenu.AudioListenerPause.enabled = false;
            _gameMenu.AudioListenerPlaying.enabled = true;
            // Full master volume, without the paused-music factor.
            UnityEngine.AudioListener.volume = GameData.PlayerOptions.volume.Master;
            _gameMenu.menu_paused.Disable();
            _gameMenu.enabled = true;
            _gameMenu.obj1_TextNumber_current.enabled = true;
            _gameMenu.obj2_TextNumber_current.enabled = true;
            _gameMenu.obj3_TextNumber_current.enabled = true;
            _gameMenu.ShowNowObjectivesOnPlaying();
        }
        public override float stateTime {
            get {
                return UnityEngine.Time.realtimeSinceStartup - startTimeState;
            }
        }
        public override void Pause() {
            if (_firstTime && stateTime < 2f) {
                _gameMenu.menuState = new GameMenu.StatePaused(_gameMenu);
                return;
            }
            _gameMenu.menuState = new GameMenu.StatePaused(_gameMenu);
        }
        public override void OnFinish() {
            _gameMenu.menuState = new GameMenu.StateFinish(_gameMenu);
        }
        public override void OnFail() {
            _gameMenu.menuState = new GameMenu.StateFail(_gameMenu);
        }
        public override void OnGUI() {
            _gameMenu.ShowPlayingMenu_OnGUI(stateTime);
        }
        /// <summary>
        /// Only the move to the background is handled. Returning from it leaves the game paused.
        /// </summary>
        public override void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus) {
                _gameMenu.menuState = new GameMenu.StatePaused(_gameMenu);
            }
        }
        /// <summary>
        /// Keys are ignored for 1 s after entering play. Escape pauses only on a second press
        /// within 0.8 s: presses at 3.0 and 3.5 pause, while 3.0 and 4.0 just restart the window.
        /// The first press can never count, since lastBackPressTime starts at 0 and realtime is
        /// over 1 by now.
        /// </summary>
        public override void ProcessKeys() {
            if (UnityEngine.Time.realtimeSinceStartup - startTimeState > 1f) {
                if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape)) {
                    if (UnityEngine.Time.realtimeSinceStartup - lastBackPressTime < 0.8f) {
                        _gameMenu.menuState = new GameMenu.StatePaused(_gameMenu);
                        lastBackPressTime = 0f;
                    } else {
                        lastBackPressTime = UnityEngine.Time.realtimeSinceStartup;
                    }
                } else if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.F1)) {
                    // F1 reloads straight away and does not save first.
                    SceneManager.ReloadCurrentScene();
                }
            }
        }
    }
    /// <summary>
    /// Entering finish switches from the playing audio source to the finish source and plays it
    /// once, without looping. It also hides the counters, which ShowFinishMenu re-enables one by
    /// one. Pause and OnFinish do nothing here.
    /// </summary>
    private class StateFinish : GameMenu.GameMenuState {
        private float timeOnFinish;
        public StateFinish(GameMenu gameMenu) : base(gameMenu) {
            timeOnFinish = UnityEngine.Time.realtimeSinceStartup;
            _gameMenu.AudioSourcePlaying.enabled = false;
            _gameMenu.AudioSourceFinish.enabled = true;
            _gameMenu.AudioSourceFinish.loop = false;
            _gameMenu.AudioSourceFinish.Play();
            _gameMenu.cameraController.OnFinish();
            _gameMenu.obj1_TextNumber_current.enabled = false;
            _gameMenu.obj2_TextNumber_current.enabled = false;
            _gameMenu.obj3_TextNumber_current.enabled = false;
        }
        public override float stateTime {
            get {
                return UnityEngine.Time.realtimeSinceStartup - timeOnFinish;
            }
        }
        public override void Pause() {
        }
        public override void OnFinish() {
        }
        public override void OnGUI() {
            _gameMenu.ShowFinishMenu(stateTime);
        }
        public override void ProcessKeys() {
            // F1 saves and reloads. Return, checked with GetKeyDown, moves to the next level
            // through the level controller.
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.F1)) {
                GameFlags.LevelController.Save();
                SceneManager.ReloadCurrentScene();
            } else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Return)) {
                GameFlags.LevelController.ToNextLevel();
            }
        }
    }
    /// <summary>
    /// Failure shows the finish menu without the Next Level button and keeps the playing audio.
    /// Elapsed time is measured in OnGUI instead of through stateTime.
    /// </summary>
    private class StateFail : GameMenu.GameMenuState {
        private float timeOnFinish;
        private float timeSinceFinish;
        public StateFail(GameMenu gameMenu) : base(gameMenu) {
            timeOnFinish = UnityEngine.Time.realtimeSinceStartup;
            _gameMenu.cameraController.OnFinish();
            _gameMenu.obj1_TextNumber_current.enabled = false;
            _gameMenu.obj2_TextNumber_current.enabled = false;
            _gameMenu.obj3_TextNumber_current.enabled = false;
        }
        public override void OnGUI() {
            timeSinceFinish = UnityEngine.Time.realtimeSinceStartup - timeOnFinish;
            _gameMenu.ShowFinishMenu(timeSinceFinish, false);
        }
        public override void ProcessKeys() {
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.F1)) {
                GameFlags.LevelController.Save();
                SceneManager.ReloadCurrentScene();
            }
        }
    }
    /// <summary>
    /// Contract shared by all menu states. GameMenu calls only these members on menuState.
    /// </summary>
    private interface IGameMenuState {
        float stateTime {
            get;
        }

        void Pause();
        void Resume();
        void OnFinish();
        void OnFail();
        void OnGUI();
        void OnApplicationPause(bool pauseStatus);
        void ProcessKeys();
    }
}
