/*
 * Runs the in-game pause screen: a column of resume, try-again, audio and exit buttons, three
 * objective tiles with progress fractions, and an info board for whichever objective the player
 * taps. Start copies textures, styles and the back scene name from the linked GameMenu and throws
 * if required references are unset; CalculateRectangles converts the inspector "Apparent"
 * rectangles into screen "Fixed" rectangles. Enable and Disable switch this component and the
 * three fraction controls together, and Enable also restarts the pause timer and clears the
 * selection. Update and OnGUI then run each frame: Update keeps the game paused and handles keys
 * and touches, and OnGUI draws everything through ShowPausedMenu. Timing uses
 * Time.realtimeSinceStartup throughout, so animations still advance while the game is paused.
 */
using UnityEngine;

using System.Collections.Generic;

public class GameMenu_Paused : GUI_BASE
{
#region common
	/// <summary>
	/// Required: Start throws without it. It supplies textures, styles, objectiveStatusList,
	/// ProcessKeys and the back scene name.
	/// </summary>
	public GameMenu		gameMenu	;
	/// <summary>
	/// Used only when the audio button is clicked, and unlike the other links it is not checked in
	/// Start.
	/// </summary>
	public AudioListenerUpdater	audioListenerUpdater;

	/// <summary>
	/// Apparent rectangles are design-space values; CalculateRectangles scales them into the
	/// matching Fixed rectangles used for drawing.
	/// </summary>
	public Rect buttonSizeApparent_Resume	;
	public Rect buttonSizeApparent_TryAgain;
	public Rect buttonSizeApparent_Audio	;
	public Rect buttonSizeApparent_Exit		;

	public Rect objective1_Apparent			;
	/// <summary>
	/// Required. Number2 receives the objective target in Enable, and Number1 receives the
	/// conquered amount on every GUI pass.
	/// </summary>
	public GUI_TextNumberFraction obj1_TextNumber_current;
	
	public Rect objective2_Apparent			;
	public GUI_TextNumberFraction obj2_TextNumber_current;

	public Rect objective3_Apparent			;
	public GUI_TextNumberFraction obj3_TextNumber_current;

	public Rect helperBoard_Apparent		;
	public Rect helperInstruction_Apparent	;
	/// <summary>
	/// Required. Shows the selected objective's numeric target under the helper board.
	/// </summary>
	public GUI_TextNumber helperComplementText;

	/// <summary>
	/// Scale applied around each objective rectangle's centre to get the clickable image rectangle.
	/// </summary>
	public float objectiveImageSizeFactor = 1.0f;
#endregion
#region animation Fields
	/// <summary>
	/// Pulse amplitude: the size factor moves between 1 - changeSizeFactor and 1 +
	/// changeSizeFactor. With changeSpeed 1.0 the rate is 0.05 per second, so one full sweep from
	/// 0.95 to 1.05 takes about 2 seconds.
	/// </summary>
	public float changeSizeFactor = 0.05f;
	public float changeSpeed = 1.0f;
	public float changeSizeFactorPerSecond;
	
   /// <summary>
   /// Direction of the pulse, +1 growing or -1 shrinking; it flips at each bound.
   /// </summary>
   protected float signal = 1.0f;
	protected float timeCurrentAnimationCycle;
	public float currentSizeFactor = 1.0f;
	
	/// <summary>
	/// Copied from gameMenu in Start and used by ExitAction.
	/// </summary>
	protected string backSceneName = string.Empty;
	
#endregion
#region fields calculated
	protected Rect buttonSizeFixed_Resume;
	protected Rect buttonSizeFixed_TryAgain;
	protected Rect buttonSizeFixed_Audio;
	protected Rect buttonSizeFixed_Exit	 ;

	protected Rect objective1_Fixed		 ;
	protected Rect objective2_Fixed		 ;
	protected Rect objective3_Fixed		 ;

	protected Rect objective1_Image_Fixed;
	protected Rect objective2_Image_Fixed;
	protected Rect objective3_Image_Fixed;
	
	protected Rect helperBoard_Fixed		;
	protected Rect helperInstruction_Fixed	;
	protected Rect helperItem_Fixed			;

#endregion
#region textures
	
	protected Texture2D texturePause		;
	protected Texture2D textureResume		;
	protected Texture2D textureTryAgain		;
	
	protected Texture2D textureAudio0		;
	protected Texture2D textureAudio1		;
	
	protected Texture2D textureExit			;
	
	/// <summary>
	/// Indexed 0 to 2 in ShowPausedMenu, so each list needs at least three entries. These are the
	/// same list instances held by gameMenu, not copies.
	/// </summary>
	protected List<Texture2D> textureObjectives;
	protected List<Texture2D> textureObjectivesBack;
	
	protected Texture2D textureBoardInfo	;

#endregion
#region common
	/// <summary>
	/// Start equal to the Fixed button rectangles. The x of Exit and Audio is then overwritten on
	/// every GUI pass by the slide-in effect.
	/// </summary>
	protected Rect currentRect_Resume;
	protected Rect currentRect_TryAgain;
	protected Rect currentRect_Audio;
	protected Rect currentRect_Exit;
	protected GUIStyle buttonsStyle;
	protected GUIStyle textSytle;

#endregion
#region properties
	protected float timeStartPaused = 0.0f;
	/// <summary>
	/// Based on real time, so it keeps growing while the time scale is zero. Enable resets it,
	/// which restarts the slide-in.
	/// </summary>
	protected float timeSincePaused
	{
		get {
			return Time.realtimeSinceStartup - timeStartPaused;
		}
	}
#endregion
#region start
   //=============================================================================
	protected override void Start ()
	{
		// Assigned before base.Start is called, so the zero value is already set when the base
		// setup runs.
		customTimeScale = 0.0f;
		
		base.Start ();

		if (gameMenu == null) {
			throw new UnityEngine.UnityException ("No script [GameMenu_Paused] defina o [gameMenu]");
		}

		if (helperComplementText == null) {
			throw new UnityEngine.UnityException ("No script [GameMenu_Paused] defina o [helperComplementText]");			
		}

		if ( (null == obj1_TextNumber_current) 
		  || (null == obj2_TextNumber_current) 
		  || (null == obj3_TextNumber_current) ) {
			throw new UnityEngine.UnityException ("Falta algum controle objective(*)_TextNumber no MenuPaused");			
		}

		// opção textura
		texturePause 			= gameMenu.texturePause;
		// Only references are assigned, so swapping a texture on gameMenu after Start does not
		// affect this menu.
		textureResume 			= gameMenu.textureResume;
		textureTryAgain 		= gameMenu.textureTryAgainPaused;
		textureAudio0			= gameMenu.textureAudio0;
		textureAudio1			= gameMenu.textureAudio1;
		textureExit				= gameMenu.textureExit;

		textureObjectives		= gameMenu.textureObjectives;
		textureObjectivesBack	= gameMenu.textureObjectivesBack;
		textureBoardInfo		= gameMenu.textureBoardInfo;

		// opção estilo
		buttonsStyle	= gameMenu.buttonsStyle;
		textSytle		= gameMenu.textSytle;

		backSceneName	= gameMenu.backSceneName;
	}
	
	//=============================================================================
#endregion
#region rectangles
	//=============================================================================
	protected override void  CalculateRectangles ()
	{
		// Buttons keep aspect with proportional top placement, objective tiles are centred and
		// top-aligned, and the helper board and instruction area are fully centred.
		buttonSizeFixed_Resume 		= CalculateProporcional_KeepAspect_TopProporcional (buttonSizeApparent_Resume 	);
		buttonSizeFixed_TryAgain 	= CalculateProporcional_KeepAspect_TopProporcional (buttonSizeApparent_TryAgain	);
		buttonSizeFixed_Audio   	= CalculateProporcional_KeepAspect_TopProporcional (buttonSizeApparent_Audio 	);
		buttonSizeFixed_Exit	   	= CalculateProporcional_KeepAspect_TopProporcional (buttonSizeApparent_Exit		);

		// Resets the animated rectangles to their rest positions whenever the rectangles are
		// recalculated.
		currentRect_Resume 			= buttonSizeFixed_Resume	;
		currentRect_TryAgain 		= buttonSizeFixed_TryAgain	;
		currentRect_Exit			= buttonSizeFixed_Exit		;
		currentRect_Audio			= buttonSizeFixed_Audio		;

		objective1_Fixed = CalculateProporcional_KeepAspect_AdjustPosForNewAspect(objective1_Apparent, HorizontalAlignment.Center, VerticalAlignment.Top);
		objective2_Fixed = CalculateProporcional_KeepAspect_AdjustPosForNewAspect(objective2_Apparent, HorizontalAlignment.Center, VerticalAlignment.Top);
		objective3_Fixed = CalculateProporcional_KeepAspect_AdjustPosForNewAspect(objective3_Apparent, HorizontalAlignment.Center, VerticalAlignment.Top);

		objective1_Image_Fixed = CalculateProporcional_KeepCenter(ref objective1_Fixed, objectiveImageSizeFactor); 
		objective2_Image_Fixed = CalculateProporcional_KeepCenter(ref objective2_Fixed, objectiveImageSizeFactor); 
		objective3_Image_Fixed = CalculateProporcional_KeepCenter(ref objective3_Fixed, objectiveImageSizeFactor); 

		helperBoard_Fixed		= CalculateProporcional_KeepAspect_AdjustPosForNewAspect(helperBoard_Apparent	, HorizontalAlignment.Center, VerticalAlignment.Center );
		helperInstruction_Fixed = CalculateProporcional_KeepAspect_AdjustPosForNewAspect(helperInstruction_Apparent, HorizontalAlignment.Center, VerticalAlignment.Center);
	}
#endregion
#region onEnable/Enable/Disable
//=============================================================================	
	protected virtual void OnEnable()
	{
		// Prevents the first Update after re-enabling from producing a delta that includes all the
		// time spent disabled.
		lastUpdateTime = Time.realtimeSinceStartup;
	}

	public void Enable()
	{
		timeStartPaused 			= Time.realtimeSinceStartup; 
		objectiveSelected 			= null;
		timeCurrentAnimationCycle 	= Time.realtimeSinceStartup;
		
		this.enabled 		= true;

		// Only objectives with numeric info get a target. Indexes 0 to 2 require
		// objectiveStatusList to have three entries.
		if (gameMenu.objectiveStatusList [0].hasNumericInfo) {
			obj1_TextNumber_current.SetNumber2(gameMenu.objectiveStatusList [0].numericValueTarget);
		}
		
		if (gameMenu.objectiveStatusList [1].hasNumericInfo) {
			obj2_TextNumber_current.SetNumber2(gameMenu.objectiveStatusList [1].numericValueTarget);
		}

		if (gameMenu.objectiveStatusList [2].hasNumericInfo) {
			obj3_TextNumber_current.SetNumber2(gameMenu.objectiveStatusList [2].numericValueTarget);
		}

		obj1_TextNumber_current.enabled = true;
		obj2_TextNumber_current.enabled = true; 
		obj3_TextNumber_current.enabled = true;
	}

	public void Disable()
	{
		this.enabled = false;

		obj1_TextNumber_current.enabled = false;
		obj2_TextNumber_current.enabled = false; 
		obj3_TextNumber_current.enabled = false;
	}
#endregion
#region deltaTime
	protected float lastUpdateDeltaTime;
	protected float lastUpdateTime;
#endregion
#region update
    //=============================================================================
	protected virtual void Update ()
	{
		// Deltas are measured in real time because Time.deltaTime is zero while the time scale is
		// zero.
		lastUpdateDeltaTime = Time.realtimeSinceStartup - lastUpdateTime;
		lastUpdateTime = Time.realtimeSinceStartup;
		// Called every frame, so the game stays paused for as long as this menu is enabled.
		GameFlags.PauseGame();
		gameMenu.ProcessKeys();
		
		// Se houve qualquer tipo de toque desativa o último helper
		if (Input.touchCount == 1) {
			Touch touch = Input.touches [0];
			if (touch.phase == TouchPhase.Began) {
				Vector2 touchPosition = new Vector2 (touch.position.x, Screen.height - touch.position.y);
				// Tapping the board or any objective image keeps the current selection; a tap
				// anywhere else hides the helper.
				if (!helperBoard_Fixed.Contains (touchPosition) 
				 && !objective1_Image_Fixed.Contains (touchPosition) 
				 && !objective2_Image_Fixed.Contains (touchPosition) 
				 && !objective3_Image_Fixed.Contains (touchPosition)) {
					objectiveSelected = null;
				}
			}
		}
	}
#endregion
//=============================================================================
#region ongui
    void OnGUI()
    {
        ShowPausedMenu();
    }
//=============================================================================
#endregion
#region calculaDemaisTons
    //=============================================================================
    private void CalculateButtonsSizeFactor_Paused()
    {
        // Moves currentSizeFactor by rate times real delta in the current direction. At a bound it
        // reverses direction and clamps the value just inside that bound so the next frame does
        // not trigger the bound again.
        changeSizeFactorPerSecond = changeSizeFactor / changeSpeed;

        if (currentSizeFactor >= 1.0f + changeSizeFactor)
        {
            signal = -1.0f;
            timeCurrentAnimationCycle = Time.realtimeSinceStartup;

            // para não dar no limite, dá uma corrigida
            currentSizeFactor = (1.0f + changeSizeFactor) * 0.999f;
        }
        else
        {
            if (currentSizeFactor <= 1.0f - changeSizeFactor)
            {
                signal = +1.0f;
                timeCurrentAnimationCycle = Time.realtimeSinceStartup;

                // Para não dar no limite, dá uma corrigida
                currentSizeFactor = (1.0f - changeSizeFactor) * 1.001f;
            }
            else
            {
                float elapsed = Time.realtimeSinceStartup - timeCurrentAnimationCycle;

                // For example, 0.05 per second over a 0.016 s frame moves the factor by 0.0008.
                currentSizeFactor += signal * (changeSizeFactorPerSecond * lastUpdateDeltaTime);
            }
        }
    }

    //=============================================================================
	protected void SetSelectedObjective(ObjectiveGeneric new_objectiveSelected)
    {
        // The argument is dereferenced right away, so it must not be null. The item rectangle is
        // placed relative to helperInstruction_Fixed, so CalculateRectangles must have run first.
        objectiveSelected = new_objectiveSelected;
        
        if (objectiveSelected.textureHelperItem != null)
        {
            Rect rect = objectiveSelected.helperItemLocalPosition;
            Rect oldPosApparent = CalculateProporcional_KeepAspect(rect);
			helperItem_Fixed = CalculateAbsolut(oldPosApparent, helperInstruction_Fixed);
        }

    }

#endregion
#region mostra a informação do objetivo selecionado
	protected ObjectiveGeneric objectiveSelected;
    //=============================================================================
	protected virtual void CalculateEnteringButtonsEffect ()
	{
		// Mathf.Lerp clamps t to the range 0 to 1, so once intervalEnterPause has passed the
		// buttons stay at the margin. At 0.25 s of 0.5, t is 0.5, which puts them halfway between
		// -width and marginFixed.x. Only Exit and Audio slide in, and both start from the Resume
		// button's width.
		float t = timeSincePaused / intervalEnterPause;
		
		float begin = 0.0f - buttonSizeFixed_Resume.width;
		
		float end = marginFixed.x; 
		
		float current = Mathf.Lerp(begin, end, t);
		
		// Rect is a struct; calling Set on the field itself, rather than on a copy, updates the
		// stored rectangle.
		currentRect_Exit	.Set (current, currentRect_Exit	.y, currentRect_Exit	.width, currentRect_Exit		.height);
		currentRect_Audio	.Set (current, currentRect_Audio.y, currentRect_Audio	.width, currentRect_Audio		.height);
	}
	//=============================================================================
	public float intervalEnterPause = 0.5f;
	
	protected virtual void ShowPausedMenu()
	{
		CalculateEnteringButtonsEffect();

		// The else chain means that in the pass where a button reports a click, the controls after
		// it are not drawn.
		if (GUI.Button(currentRect_Resume, textureResume, buttonsStyle))
		{
			ResumeAction();
		}
		else if (GUI.Button(currentRect_TryAgain, textureTryAgain, buttonsStyle))
		{
			TryAgainAction();
		}
		else
		{
			// The toggle only switches Master between 0 and 1, and it passes the new on or off
			// state to the listener updater.
			bool isVolume = GameData.PlayerOptions.volume.Master > 0.0f;

			Texture2D audioImage = (isVolume) ? textureAudio1 : textureAudio0;

			if (GUI.Button(currentRect_Audio, audioImage, buttonsStyle))
			{
				GameData.PlayerOptions.volume.Master = (GameData.PlayerOptions.volume.Master > 0.0f) ? 0.0f : 1.0f;
				audioListenerUpdater.UpdateAudioListenersVolume(! isVolume);
			}
			else	
			{
				if (GUI.Button(currentRect_Exit, textureExit, buttonsStyle))
				{
					ExitAction();
				}
				else
				{
					// Backgrounds are drawn first so the objective image buttons appear on top of
					// them.
					GUI.DrawTexture(objective1_Fixed, textureObjectivesBack[0]);
					GUI.DrawTexture(objective2_Fixed, textureObjectivesBack[1]);
					GUI.DrawTexture(objective3_Fixed, textureObjectivesBack[2]);
					
					// Separate ifs rather than else branches, so all three objective buttons are
					// drawn on every pass.
					if (GUI.Button(objective1_Image_Fixed, textureObjectives[0], buttonsStyle))
					{
						SelectObjective1();
					}
					if (GUI.Button(objective2_Image_Fixed, textureObjectives[1], buttonsStyle))
					{
						SelectObjective2();
					}
					if (GUI.Button(objective3_Image_Fixed, textureObjectives[2], buttonsStyle))
					{
						SelectObjective3();
					}

					// Desenhando as regras do gameMenu (apenas o numérico) 
					if (gameMenu.objectiveStatusList [0].hasNumericInfo) {
						obj1_TextNumber_current.SetNumber1 (gameMenu.objectiveStatusList [0].numericValueConquered);
						
						obj1_TextNumber_current.OnGUI_ManualCall ();
					}
					
					if (gameMenu.objectiveStatusList [1].hasNumericInfo) {
						obj2_TextNumber_current.SetNumber1 (gameMenu.objectiveStatusList [1].numericValueConquered);
						
						obj2_TextNumber_current.OnGUI_ManualCall ();
					}

					if (gameMenu.objectiveStatusList [2].hasNumericInfo) {
						obj3_TextNumber_current.SetNumber1 (gameMenu.objectiveStatusList [2].numericValueConquered);
						
						obj3_TextNumber_current.OnGUI_ManualCall ();
					}
					// Drawn last so the helper board overlays the objective tiles.
					ShowObjectiveHelper();
				}
			}
		}
	}

	private void SelectObjective1()
	{
		// getObjective is called with 1 to 3, while the status and texture lists use indexes 0 to
		// 2. Selecting an objective also clears its NewToPlayer flag.
		SetSelectedObjective(GameFlags.LevelController.getObjective(1));
		GameFlags.LevelController.levelDetails.objective1.NewToPlayer = false;
	}

	private void SelectObjective2()
	{
		SetSelectedObjective(GameFlags.LevelController.getObjective(2));
		GameFlags.LevelController.levelDetails.objective2.NewToPlayer = false;
	}

	private void SelectObjective3()
	{
		SetSelectedObjective(GameFlags.LevelController.getObjective(3));
		GameFlags.LevelController.levelDetails.objective3.NewToPlayer = false;
	}

	protected virtual void ShowObjectiveHelper()
	{
		// With no selection, nothing is drawn; Enable and off-target taps set this to null.
		if (null != objectiveSelected)
		{
			// Imagem da placa em transparência
			GUI.DrawTexture(helperBoard_Fixed, textureBoardInfo);				

			// A textura de instrução é a mesma em todos os casos (providenciada aqui) e
			if (objectiveSelected.textureHelper != null)
			{
				GUI.DrawTexture(helperInstruction_Fixed, objectiveSelected.textureHelper.texture);				
			}

			// A textura do item de prêmio é diferente em todo caso (se houver). Todo mundo providencia a sua
			if (objectiveSelected.textureHelperItem != null)
			{
				// ScaleToFit keeps the item texture's aspect ratio inside helperItem_Fixed.
				GUI.DrawTexture(helperItem_Fixed, objectiveSelected.textureHelperItem.texture, ScaleMode.ScaleToFit);				
			}

			if (objectiveSelected.CurrentStatus.hasNumericInfo)
			{
				helperComplementText.SetNumber(objectiveSelected.CurrentStatus.numericValueTarget);
				helperComplementText.OnGUI_ManualCall();
			}
		}
	}
#endregion
#region exitAction
    //=============================================================================
    protected virtual void ExitAction()
    {
        GameData.Tracer.Write ("GameMenu_Paused.ExitAction(ini)");

        // Saves before leaving the scene. If the back scene does not exist, it falls back to the
        // main menu.
        GameFlags.LevelController.SaveOnExitIfNeeded();
		
		if (SceneManager.CheckIfExists (backSceneName)) {
			GameData.Tracer.Write ("GameMenu_Paused (loading back scene - using loader");
			SceneManager.LoadSceneUsingLoader(backSceneName);	
		} else {
			GameData.Tracer.Write ("GameMenu_Paused (loading main menu - using loader");
			SceneManager.LoadSceneUsingLoader(GameRules.MainMenuScene);
		}

		GameData.Tracer.Write ("GameMenu_Paused.ExitAction(end)");
    }
    //=============================================================================
#endregion
#region resumeAction
    //=============================================================================
    protected virtual void ResumeAction()
    {
        // Resuming is done only by raising the event; this method does not disable the menu
        // itself.
        GameEvents.instance.Trigger_OnResumeRequired();
    }
    //=============================================================================
#endregion
#region tryAgainAction
    //=============================================================================
    protected virtual void TryAgainAction()
    {
        // Order: save progress, notify listeners, then reload the scene.
        GameFlags.LevelController.SaveOnExitIfNeeded();
        GameEvents.instance.Trigger_OnBeforeTryAgain();
		SceneManager.ReloadCurrentScene();
    }
    //=============================================================================
#endregion
}
