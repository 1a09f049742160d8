/*
 * Shows an exit button in the bottom-left corner and leaves the current scene when it is clicked
 * or Escape is pressed, but only while GameMenuFlags.CanCloseCurrentScene is true. GUI_BASE calls
 * CalculateRectangles to turn the apparent size into a fixed screen size, and each OnGUI pass
 * scales that size by a factor that pulses around 1.
 */
using UnityEngine;

public class BackButtonReturnScene : GUI_BASE
{
	public string BackLevelNameDefault=string.Empty;
	public bool onlyDefault;
	
	public float buttonApparentHeight=70;
	public float buttonApparentWidth=70;
	private float fixedButtonHeight;
	private float fixedButtonWidth;
	
	public Texture2D textureExit;
	
	public bool animate=true;
	public float changeSizePlaying=0.05f;
	
	public float changeSizePaused=0.2f;
	
	
	public float changeSpeed_Playing=1;
	
	
	public float changeSpeed_Paused=1;
	
	private float signal=1;
	
	public GUIStyle textPointsSytle;
	
	private float currentButtonHeight;
	
	private float currentButtonWidth;
	private float currentSizeFactor=1;
	protected string currentChapterPoints=string.Empty;
		
	public GUIStyle buttonsStyle=new GUIStyle();
	
	private Rect buttonExitRect=new Rect();
	private Rect buttonOptionsRect=new Rect();
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void CalculateRectangles(){
		// Each axis is scaled on its own, so the default 70 x 70 button becomes 70*screenFactor.x
		// wide and 70*screenFactor.y high.
		fixedButtonHeight=screenFactor.y*this.buttonApparentHeight;
		fixedButtonWidth=screenFactor.x*this.buttonApparentWidth;
	}
	
	private void Update(){
		if(Input.GetKeyDown(KeyCode.Escape))
			Action();
	}
	
	private void CalculateButtonsSizeFactor(){
		if(animate){
			// The factor bounces between 1-changeSizePlaying and 1+changeSizePlaying. With the
			// defaults 0.05 and 1 it changes by 0.05 per second, so going from 0.95 to 1.05 takes
			// about two seconds.
			if(currentSizeFactor>=1+changeSizePlaying)
				signal=-1;
			else if(currentSizeFactor<=1-changeSizePlaying)
				signal=1;
			currentSizeFactor+=signal*(Time.deltaTime*this.changeSpeed_Playing*changeSizePlaying);
		}
		else
			currentSizeFactor=1;
	}
	
	private void Action(){
		if(GameMenuFlags.CanCloseCurrentScene){
			if (onlyDefault){
				// With onlyDefault set, BackLevelNameDefault is loaded directly; otherwise it is
				// passed to LoadPreviousScene.
				SceneManager.LoadScene(this.BackLevelNameDefault);
			}
			else
			{
				SceneManager.LoadPreviousScene(this.BackLevelNameDefault);
			}
		}
	}
	
	private void OnGUI(){
		CalculateButtonsSizeFactor();
		
		currentButtonHeight=fixedButtonHeight*currentSizeFactor;
		currentButtonWidth=fixedButtonWidth*currentSizeFactor;
		
		
		// The top is Screen.height minus the scaled height and the margin, so the bottom edge
		// stays at the margin while the button grows and shrinks.
		this.buttonExitRect.Set(marginFixed.x, Screen.height - currentButtonHeight - marginFixed.y, currentButtonWidth, currentButtonHeight);
		this.buttonOptionsRect.Set(marginFixed.x, marginFixed.y, currentButtonWidth, currentButtonHeight);
		
		
		
		if(GUI.Button(this.buttonExitRect, textureExit, this.buttonsStyle)){
			Action();
			return;
		}
	}
}
