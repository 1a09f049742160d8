/*
 * Draws the chapter menu's overlay buttons. The exit button in the bottom-left runs onExitActions,
 * and the options button in the bottom-right loads the options scene when
 * GameFlags.MenuOptionsVisible is true. Escape loads the main menu directly. Start throws if
 * either texture is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_CHAPTERSMENU : GUI_BASE
{
	
	
	public bool animate=false;
	
	
	public float buttonApparentHeight=70;
	public float buttonApparentWidth=70;
	private float fixedButtonHeight;
	private float fixedButtonWidth;
	
	public float titleApparentHeight=200;
	public float titleApparentWidth=500;
	private float fixedTitleHeight;
	private float fixedTitleWidth;
	
	public Texture2D textureExit;
	public Texture2D textureOptions;
	
	public float changeSizePlaying=0.05f;
	
	public float changeSizePaused=0.2f;
	
	
	public float changeSpeed_Playing=1;
	
	
	public float changeSpeed_Paused=1;
	
	private float signal=1;
	
	private float currentButtonHeight;
	private float currentButtonWidth;
	
	public List<ActionGeneric> onExitActions=new List<ActionGeneric>();
	
	private float currentSizeFactor=1;
		
	public GUIStyle buttonsStyle=new GUIStyle();
	
	private Rect buttonExitRect=new Rect();
	private Rect buttonOptionsRect=new Rect();
	
	protected override void Start ()
	{
		
		base.Start();
		
		if(null==textureExit)
			throw new UnityException("No script [GUI_LEVELSMENU] defina o [textureExit]");
		
		if(null==textureOptions)
			throw new UnityException("No script [GUI_LEVELSMENU] defina o [textureOptions]");
	}
	
	protected override void CalculateRectangles()
	{
		fixedButtonHeight=screenFactor.y*buttonApparentHeight;
		fixedButtonWidth=screenFactor.x*buttonApparentWidth;
		
		fixedTitleWidth=this.titleApparentWidth*screenFactor.x;
		fixedTitleHeight=this.titleApparentHeight*screenFactor.y;
		
	}
	
	protected void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            Application.LoadLevel(GameRules.MainMenuScene);
			return;
		}
		
	}

	
	private void CalculateButtonsSizeFactor(){
		if(animate){
			if(currentSizeFactor>=1+changeSizePlaying)
				signal=-1;
			else if(currentSizeFactor<=1-changeSizePlaying)
				signal=1;
			
			// Same pulse as the back button, but animate defaults to false here, so the factor
			// stays 1.
			currentSizeFactor+=signal*(Time.deltaTime*this.changeSpeed_Playing*changeSizePlaying);
		}
		else
			currentSizeFactor=1;
	}
	
	void OnGUI () {
		
		CalculateButtonsSizeFactor();
		
		
		currentButtonHeight=fixedButtonHeight*currentSizeFactor;
		currentButtonWidth=fixedButtonWidth*currentSizeFactor;
		
		
		this.buttonExitRect.Set(marginFixed.x, Screen.height - currentButtonHeight - marginFixed.y, currentButtonWidth, currentButtonHeight);
		// The x position puts the right edge at the margin using the unscaled width, so it lines
		// up when the factor is 1.
		this.buttonOptionsRect.Set(Screen.width - marginFixed.x - fixedButtonWidth, Screen.height - currentButtonHeight - marginFixed.y, currentButtonWidth, currentButtonHeight);
		
		
		if(GUI.Button(this.buttonExitRect, textureExit, this.buttonsStyle)){
						
			ActionGeneric.ExecuteAll(this.onExitActions);
			return;
		}
		
		
		// The flag is checked first, so a hidden options button is never drawn or clicked.
		if(GameFlags.MenuOptionsVisible && GUI.Button(this.buttonOptionsRect, textureOptions, this.buttonsStyle)){
			SceneManager.LoadScene(GameRules.OptionsScene);
			return;
		}
	}
	
	
	
	
}
