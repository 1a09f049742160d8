/*
 * Main-menu overlay drawn with immediate-mode GUI: an optional centered title texture and an
 * options button at the bottom-right. Both are sized from the inspector's apparent dimensions
 * scaled by the width and height factors of GUI_BASE. Start also makes touches act as mouse input
 * and applies the saved master volume to the AudioListener. When animate is set, button sizes
 * pulse around their base size.
 */
using UnityEngine;

public class GUI_MENUMAIN : GUI_BASE {
	
	//=========================================================
	// VARIAVEIS PUBLICAS
	//=========================================================
	public float buttonApparentHeight = 70;
	public float buttonApparentWidth = 70;
	public float titleApparentHeight = 200;
	public float titleApparentWidth = 500;
	public float changeSizePlaying = 0.05f;
	public float changeSizePaused = 0.2f;
	public float changeSpeed_Playing = 1f;
	public float changeSpeed_Paused = 1f;
	public bool animate;
	
	private float fixedButtonHeight;
	private float fixedButtonWidth;
	private float fixedTitleHeight;
	private float fixedTitleWidth;
	
	//=========================================================
	// VARIAVEIS TEXTURAS  <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
	//=========================================================
	public Texture2D textureExit;
	public Texture2D textureOptions;
	public Texture2D textureCredits;
	public Texture2D titleTexture;
	
	//=========================================================
	// CALCULOS EM TEMPO REAL NO ONGUI
	//=========================================================
	private float currentSizeFactor = 1;
	private float currentButtonHeight;
	private float currentButtonWidth;
	Rect buttonExitRect = new Rect();
	Rect buttonOptionsRect = new Rect();
	Rect buttonCreditsRect = new Rect();
	private float signal = 1;
	
	//=========================================================
	// CUSTOMIZACOES        <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
	//=========================================================
	public GUIStyle buttonsStyle = new GUIStyle();
	
	
	//=========================================================
	// METODOS UNITY
	//=========================================================
	
	protected override void Start () {
        GameData.Tracer.Write("GUI_MENUMAIN.Start()");

        base.Start();

        // Touches then also produce mouse events, which is the input that GUI.Button reacts to.
        Input.simulateMouseWithTouches = true;
        
		// validar se todas as referencias estao OK
		if(textureExit == null)
			throw new UnityException("No script [GUI_MENUMAIN] defina o [textureExit]");
		// A missing exit or options texture stops startup with an exception before the volume
		// below is applied.
		if(textureOptions == null)
			throw new UnityException("No script [GUI_LEVELSMENU] defina o [textureOptions]");
		//================================
		
		// Ajustar sons baseado no PlayerOptions
		float newVolume = GameData.PlayerOptions.volume.Master;
		// AudioListener.volume scales all audio globally, from 0 for silent to 1 for full.
		AudioListener.volume = newVolume;		
	}//fim do metodo
	
	/// <summary>
	/// For example, titleApparentWidth 500 with widthFactor 0.8 gives a 400-pixel title width.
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
	
	}//fim do metodo
	
	
	//=========================================================
	// METODOS DE LOGICA
	//=========================================================
	private void CalculateButtonsSizeFactor()
	{
		if(animate)
		{
			// Same bounce as the groups menu: the sign flips at 1 ± changeSizePlaying, and each
			// call moves the factor by deltaTime * changeSpeed_Playing * changeSizePlaying.
			if(currentSizeFactor >= 1 + changeSizePlaying)
			{
				signal = -1;
			}else if(currentSizeFactor <= 1 - changeSizePlaying){
				signal = 1;
			}
			currentSizeFactor += signal * (Time.deltaTime * changeSpeed_Playing * changeSizePlaying);
		}else{
			// Without animation the factor stays at 1.
			currentSizeFactor = 1;
		}
	}
	
	void OnGUI() {
		CalculateButtonsSizeFactor();
		
		currentButtonHeight = fixedButtonHeight * currentSizeFactor;
		currentButtonWidth = fixedButtonWidth * currentSizeFactor;
		
		buttonExitRect.Set(
			fixedMarginHorizontal,
			Screen.height - currentButtonHeight - fixedMarginVertical,
			currentButtonWidth,
			currentButtonHeight);
		
		
		buttonOptionsRect.Set(
			Screen.width - fixedMarginHorizontal - fixedButtonWidth,
			Screen.height - currentButtonHeight - fixedMarginVertical,
			currentButtonWidth,
			currentButtonHeight);
		
		// Top-right corner; the gap from the right edge uses the vertical margin.
		buttonCreditsRect.Set(
			Screen.width - currentButtonWidth - fixedMarginVertical,
			fixedMarginVertical,
			currentButtonWidth,
			currentButtonHeight);

		
		
		// The title is centered horizontally: on a 1280-pixel screen with a 400-pixel title, x =
		// 640 - 200 = 440. Its top sits two vertical margins below the screen top.
		if(null != titleTexture)
			GUI.DrawTexture(
			new Rect(Screen.width / 2 - fixedTitleWidth /2, fixedMarginVertical * 2, fixedTitleWidth, fixedTitleHeight),
			titleTexture);
		
		// Options is drawn only while this global flag is set.
		if (GameFlags.MenuOptionsVisible)
		{
			if(GUI.Button(buttonOptionsRect, textureOptions, buttonsStyle))
			{
				SceneManager.LoadScene(GameRules.OptionsScene);
			}
		}
		
	}
}//fim da classe
