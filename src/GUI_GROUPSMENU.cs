/*
 * Immediate-mode groups menu that draws up to three texture buttons: story at the top-left, exit
 * at the bottom-left and options at the bottom-right. Sizes come from the inspector's apparent
 * dimensions scaled by the heightFactor and widthFactor of GUI_BASE, computed in
 * CalculateRectangles, and OnGUI can pulse them with a size factor. Both the exit button and the
 * Escape key run every entry of onExitActions. Story loads a pre-scene; options opens the options
 * scene, and only while GameFlags.MenuOptionsVisible is set.
 */
using UnityEngine;

public class GUI_GROUPSMENU : GUI_BASE {
	
	//=========================================================
	// VARIAVEIS PUBLICAS
	//=========================================================
	public float buttonApparentHeight = 70;
	public float buttonApparentWidth = 70;
	public float titleApparentHeight = 200;
	public float titleApparentWidth = 500;
	/// <summary>
	/// Half-range of the pulse: with 0.05 the size factor swings between about 0.95 and 1.05.
	/// </summary>
	public float changeSizePlaying = 0.05f;
	public float changeSizePaused = 0.2f;
	public float changeSpeed_Playing = 1f;
	public float changeSpeed_Paused = 1f;
	public bool animate;
	
	private float fixedButtonHeight;
	private float fixedButtonWidth;
	private float fixedTitleHeight;
	private float fixedTitleWidth;
	/// <summary>
	/// Direction of the pulse, +1 growing and -1 shrinking; it is kept between calls.
	/// </summary>
	private float signal = 1;
	public System.Collections.Generic.List<ActionGeneric> onExitActions = new System.Collections.Generic.List<ActionGeneric>(); 
	public string storyLevelName = string.Empty;
	public bool showStoryButton = true;
	
	//=========================================================
	// VARIAVEIS TEXTURAS  <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
	//=========================================================
	public Texture2D textureExit;
	public Texture2D textureOptions;
	public Texture2D textureStory;
	
	//=========================================================
	// CALCULOS EM TEMPO REAL NO ONGUI
	//=========================================================
	private float currentSizeFactor = 1;
	private float currentButtonHeight;
	private float currentButtonWidth;
	Rect buttonExitRect = new Rect();
	Rect buttonOptionsRect = new Rect();
	Rect buttonStoryRect = new Rect();
	
	//=========================================================
	// CUSTOMIZACOES        <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
	//=========================================================
	public GUIStyle buttonsStyle = new GUIStyle();
	
	//=========================================================
	// METODOS UNITY
	//=========================================================
	
	protected override void Start () {
		// base.Start runs first; after it, a missing textureExit stops startup with an exception.
		base.Start();
		
		// validar se todas as referencias estao OK
		if(textureExit == null)
			throw new UnityException("No script [GUI_LEVELSMENU] defina o [textureExit]");
		//================================
	}//fim do metodo
	
	/// <summary>
	/// Turns apparent sizes into screen sizes; for example, buttonApparentHeight 70 with
	/// heightFactor 1.5 gives 105 pixels.
	/// </summary>
	protected override void CalculateRectangles()
	{
		// Calcular dados dinamicos
		fixedButtonHeight = heightFactor * buttonApparentHeight;
		fixedButtonWidth = widthFactor * buttonApparentWidth;
		fixedTitleWidth = titleApparentWidth * widthFactor;
		fixedTitleHeight = titleApparentHeight * heightFactor;
	}
	
	//GUI_LEVEL_MENU.Update
	protected void Update () {
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			ActionGeneric.ExecuteAll(onExitActions);
		}
	}//fim do metodo
	
	
	//=========================================================
	// METODOS DE LOGICA
	//=========================================================
	private void CalculateButtonsSizeFactor()
	{
		if(animate)
		{
			// The factor bounces between its bounds. At or above 1 + changeSizePlaying the sign
			// turns negative, and at or below 1 - changeSizePlaying it turns positive. Each call
			// adds deltaTime * changeSpeed_Playing * changeSizePlaying, so with speed 1 and size
			// 0.05 one sweep of 0.1 takes about 2 seconds.
			if(currentSizeFactor >= 1 + changeSizePlaying)
			{
				signal = -1;
			}else if(currentSizeFactor <= 1 - changeSizePlaying){
				signal = 1;
			}
			currentSizeFactor += signal * (Time.deltaTime * changeSpeed_Playing * changeSizePlaying);
		}else{
			// Without animation the factor is held at 1, so buttons keep their fixed size.
			currentSizeFactor = 1;
		}
	}
	
	/// <summary>
	/// Rects are rebuilt on every OnGUI call because the size factor changes. The y values keep
	/// each bottom button's lower edge on the bottom margin while its height pulses.
	/// </summary>
	void OnGUI() {
		CalculateButtonsSizeFactor();
		
		currentButtonHeight = fixedButtonHeight * currentSizeFactor;
		currentButtonWidth = fixedButtonWidth * currentSizeFactor;
		
		buttonExitRect.Set(
			fixedMarginHorizontal,
			Screen.height - currentButtonHeight - fixedMarginVertical,
			currentButtonWidth,
			currentButtonHeight);
		
		
		// The x uses the unscaled fixedButtonWidth, so while the button pulses its left edge stays
		// put and its right edge moves.
		buttonOptionsRect.Set(
			Screen.width - fixedMarginHorizontal - fixedButtonWidth,
			Screen.height - currentButtonHeight - fixedMarginVertical,
			currentButtonWidth,
			currentButtonHeight);
		
		buttonStoryRect.Set(
			fixedMarginHorizontal,
			fixedMarginVertical,
			currentButtonWidth,
			currentButtonHeight);
		
		
		if(showStoryButton)
		{
			if(GUI.Button(buttonStoryRect, textureStory, buttonsStyle))
			{
				SceneManager.LoadPreSceneAutomatic(Application.loadedLevelName, storyLevelName, false);
				// Returning after a press skips drawing the remaining buttons for this GUI event.
				return;
			}
		}
		
		if(GUI.Button(buttonExitRect, textureExit, buttonsStyle))
		{
			ActionGeneric.ExecuteAll(onExitActions);
			return;
		}
		
		
		// The options button is drawn, and can be clicked, only while this global flag is set.
		if (GameFlags.MenuOptionsVisible)
		{
			if(GUI.Button(buttonOptionsRect, textureOptions, buttonsStyle))
			{
				SceneManager.LoadScene(GameRules.OptionsScene);
			}
		}
	}
}//fim da classe
