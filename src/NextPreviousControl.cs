/*
 * Draws next and previous buttons with immediate-mode GUI to step a menu camera through its
 * targets. OnGUI checks every frame whether the camera sits at either end and hides the matching
 * button. At the first target only next shows, and at the last only previous. Button rectangles
 * are authored in apparent units and scaled by the base class factors.
 */
using UnityEngine;

public class NextPreviousControl : GUI_BASE
{
	public CameraMenu_Base 	menuCamera;
	public Rect			 	rectNextApparent      = new Rect();
	public Rect 		 	rectPreviousApparent  = new Rect();
    public Texture2D        textureNext;
    public Texture2D        texturePrevious;
	public GUIStyle			buttonsStyle          = new GUIStyle();
	
	
	private bool	hasNext;
	private bool	hasPrevious;
	private Rect 	rectNext 			  = new Rect();
	private Rect 	rectPrevious		  = new Rect();
	
	/// <summary>
	/// A missing camera or either missing texture stops startup with an exception.
	/// </summary>
	protected override void Start ()
	{
        base.Start();

        if (this.menuCamera == null)
        {
            throw new UnityException("NextPreviousControl precisa de uma menuCamera");
        }

        if (this.textureNext == null)
        {
            throw new UnityException("NextPreviousControl precisa de uma textureNext");
        }

        if (this.texturePrevious == null)
        {
            throw new UnityException("NextPreviousControl precisa de uma texturePrevious");
        }
	}
	
	protected override void CalculateRectangles ()
	{
		// Each apparent coordinate is multiplied by its axis factor, so an apparent x of 100 with
		// widthFactor 1.5 becomes 150.
		this.rectNext.Set(this.rectNextApparent.x * this.widthFactor, 
		                  this.rectNextApparent.y * this.heightFactor, 
		                  this.rectNextApparent.width * this.widthFactor, 
		                  this.rectNextApparent.height * this.heightFactor);
		
		this.rectPrevious.Set(this.rectPreviousApparent.x * this.widthFactor, 
		                      this.rectPreviousApparent.y * this.heightFactor, 
		                      this.rectPreviousApparent.width * this.widthFactor, 
		                      this.rectPreviousApparent.height * this.heightFactor);
	}
	
	void UpdateFlags()
	{
		this.hasNext = true;
		this.hasPrevious = true;
		
		int index = this.menuCamera.GetCurrentTargetIndex();
		int maxIndex = this.menuCamera.GetTargetsCount() - 1;
		
		// With a single target the index is both 0 and the last, so neither button is drawn.
		if(index == maxIndex)
		{	
			this.hasNext = false;
		}
		if(index == 0)
		{
			this.hasPrevious = false;
		}
	}
	
	void OnGUI()
	{
		this.UpdateFlags();
		
		if(this.hasNext)
		{
			if(GUI.Button(this.rectNext,this.textureNext, this.buttonsStyle))
			{
				this.OnNext();
			}
		}
		
		if(this.hasPrevious)
		{
			if(GUI.Button(this.rectPrevious,this.texturePrevious, this.buttonsStyle))
			{
				this.OnPrevious();
			}
		}
		
	}
	
	
	/// <summary>
	/// Virtual, so subclasses may replace or extend the camera step.
	/// </summary>
	protected virtual void OnNext()
	{
		this.menuCamera.SetNext();
	}

	protected virtual void OnPrevious()
	{
		this.menuCamera.SetPrevious();
	}
}
