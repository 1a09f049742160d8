/*
 * Base for screen-space GUI components that scale layouts authored for a reference resolution to
 * the real screen. A shared static screenFactor holds the ratio of the actual screen size to
 * screenApparent, and margins and rectangles are multiplied by it. Start and OnApplicationPause
 * call RecalculateAll, which refreshes the factor, the margins and the subclass rectangles from
 * CalculateRectangles. It then arms a second pass, which LateUpdate runs once 1.5 real-time
 * seconds have passed since the last pause callback. Static helpers offer stretched,
 * aspect-preserving and aligned scaling that callers outside the hierarchy can use.
 */
using UnityEngine;

public abstract class GUI_BASE : MonoBehaviour	
{	
	public enum HorizontalAlignment	{Left, Center, Right	}
	public enum VerticalAlignment		{Top, Center, Bottom		}

	/// <summary>
	/// Subclasses compute their screen rectangles here. It runs after screenFactor and marginFixed
	/// are refreshed, so it may read both.
	/// </summary>
	protected abstract void CalculateRectangles();
	
	/// <summary>
	/// Reference layout size in apparent units. The actual screen width and height are divided by
	/// this width and height to get screenFactor.
	/// </summary>
	public	Rect	screenApparent = new Rect(0,0,800,480);
	/// <summary>
	/// Margin in apparent units, which CalculateMargins converts to pixels in marginFixed.
	/// </summary>
	public	Vector2	marginApparent = new Vector2(10,10);
	protected	Vector2	marginFixed = new Vector2(0,0);
	
	/// <summary>
	/// Applied to Time.timeScale in Start. Subclasses may change it before calling base.Start.
	/// </summary>
	[HideInInspector]
	protected	float	customTimeScale = 1;	
	
	protected	float	heightFactor		{get{return screenFactor.y;}}
	protected	float	widthFactor			{get{return screenFactor.x;}}
	
	protected	float	fixedMarginHorizontal	{get{return marginFixed.x;}}
	protected	float	fixedMarginVertical	{get{return marginFixed.y;}}

	/// <summary>
	/// Delay in real-time seconds, counted from the last OnApplicationPause, before LateUpdate
	/// repeats the recalculation.
	/// </summary>
	private float recalculateRectanglesAfter								= 1.5f;
	private bool  recalculateRectangles									= false;
	
	/// <summary>
	/// Stays zero until the first pause callback, so at startup the delayed pass runs once
	/// realtimeSinceStartup exceeds 1.5.
	/// </summary>
	private	float	onApplicationPauseTime						= 0;

	//-------------------------------
	protected	virtual void	Start()			
	{		
		// Time.timeScale is global, so this affects every script in the scene, not only this GUI.
		Time.timeScale= customTimeScale;
		RecalculateAll();
    }

	private static			 bool			_isAspectRatioCalculated	= false;
	public  static	 		 bool			IsAspectRatioCalculated	{	get{return _isAspectRatioCalculated;}	}
	/// <summary>
	/// Shared by every GUI_BASE instance and by all the static helpers, so the last
	/// CalculateScreenFactor call wins. Example: a 1600x960 screen with the default 800x480
	/// reference gives (2, 2).
	/// </summary>
	public	static			 Vector2		screenFactor					= new Vector2(1, 1);


	private void  OnApplicationPause(bool pauseStatus)
	{
		RecalculateAll();
		// Recorded after recalculating, so the second pass in LateUpdate waits
		// recalculateRectanglesAfter seconds from this moment.
		onApplicationPauseTime = Time.realtimeSinceStartup;
	}

	//-------------------------------
	public	void RecalculateAll()
	{
		CalculateScreenFactor();
		CalculateMargins();
		CalculateRectangles();
		// Arms the one-shot delayed repeat in LateUpdate.
		recalculateRectangles = true;
	}
	
	//-------------------------------
	void LateUpdate()
	{
		// Uses real time, so Time.timeScale does not change the delay.
		if( recalculateRectangles &&  
		    Time.realtimeSinceStartup - onApplicationPauseTime > recalculateRectanglesAfter)
		{
			// Cleared first so the repeat runs only once per RecalculateAll.
			recalculateRectangles = false;

			CalculateScreenFactor();
			CalculateMargins();
			CalculateRectangles();		
		}
	}

	//-------------------------------
	public static void CalculateScreenFactor(Rect screenApparent)
	{
		// Guarded by _isAspectRatioCalculated; while it is true, screenFactor keeps its last
		// value.
		if(_isAspectRatioCalculated == false)
		{
			 float			screenWidthFactor	= 1;
			 float			screenHeightFactor	= 1;				
			
			// On Android the display's current resolution is used instead of Screen.width and
			// Screen.height.
			if(Application.platform == RuntimePlatform.Android )	
			{
				screenWidthFactor	= Screen.currentResolution.width	/ screenApparent.width;
				screenHeightFactor	= Screen.currentResolution.height	/ screenApparent.height;	
			}
			else
			{
				 screenWidthFactor	= Screen.width	/ screenApparent.width;
				 screenHeightFactor	= Screen.height	/ screenApparent.height;
			}

			
			// Set changes the static field in place, so all instances see the new factor.
			screenFactor.Set(screenWidthFactor, screenHeightFactor);
			
		}
	}

	private void CalculateScreenFactor()
	{
		CalculateScreenFactor(screenApparent);
	}
	
	//-------------------------------
	private void CalculateMargins()
	{
		// Example: marginApparent (10,10) with a factor of (2,1.5) gives marginFixed (20,15).
		marginFixed.Set(marginApparent.x*screenFactor.x, marginApparent.y*screenFactor.y);
	}
	
	//-------------------------------
	protected Rect CalculateProporcional(Rect apparent)
	{
		// Scales position and size per axis on their own, so the rectangle's aspect follows the
		// screen's.
		return new Rect(apparent.x * screenFactor.x, apparent.y * screenFactor.y, apparent.width * screenFactor.x, apparent.height * screenFactor.y);
	}

	public static Rect CalculateProporcional_KeepAspect(Rect apparent)
	{		
		 // Uses the smaller axis factor on both axes so the rectangle is not distorted. A factor
		 // of (2,1.5) scales everything by 1.5.
		 float minRatio = Mathf.Min(screenFactor.x, screenFactor.y);
		return new Rect(apparent.x * minRatio, apparent.y * minRatio, apparent.width * minRatio, apparent.height * minRatio);
	}
	public static Rect CalculateProporcional_KeepAspect_TopProporcional(Rect apparent)
	{
		 float minRatio = Mathf.Min(screenFactor.x, screenFactor.y);
		// Same as the method above, except that y uses the vertical factor. The vertical position
		// stays proportional to screen height while the size keeps its aspect.
		return new Rect(apparent.x * minRatio, apparent.y * screenFactor.y, apparent.width * minRatio, apparent.height * minRatio);
	}
	private static float offset_X_toLeftAlign		= 0;
	private static float offset_X_toCenterAlign	= 0;
	private static float	offset_X_toRightAlign	= 0;
	
	private static float offset_Y_TopAlign			= 0;
	private static float offset_Y_CenterAlign		= 0;
	private static float offset_Y_BottomAlign		= 0;
	
	
	/// <summary>
	/// Uniform scale chosen by CalculeOffsetForAspectFunctions: the smaller of the two axis
	/// factors.
	/// </summary>
	private static float sizeFactorSelected		= 1;
	
	/// <summary>
	/// Makes the offsets and sizeFactorSelected computed only once, so later screen size changes do
	/// not update them.
	/// </summary>
	private static bool flagAspectOffsetCalculated = false;
	
	private static void CalculeOffsetForAspectFunctions()
	{		
		if(!flagAspectOffsetCalculated)
		{
			flagAspectOffsetCalculated = true;
			
			// Uses a fixed 800x480 reference instead of an instance's screenApparent, and
			// overwrites the shared screenFactor with the result.
			Rect screen_tmp = new Rect(0,0,800,480);
			CalculateScreenFactor(screen_tmp);
			sizeFactorSelected =  Mathf.Min(screenFactor.x, screenFactor.y);
			
			float 	newWidth				= screen_tmp.width * sizeFactorSelected;			
			// Width left over after uniform scaling. Example: a 1280x600 screen gives factors
			// (1.6,1.25) and a scale of 1.25. The scaled width is 1000, so offset_X is 280,
			// centering adds 140, and the vertical offset is 0.
			float 	offset_X				= Mathf.Abs( Screen.width - newWidth );
			
			offset_X_toCenterAlign			= offset_X/2;
			offset_X_toRightAlign			= offset_X;
			
			float	newHeight				= screen_tmp.height * sizeFactorSelected;
			float		offset_Y			= Mathf.Abs( Screen.height - newHeight );
			
			offset_Y_CenterAlign			= offset_Y/2;
			offset_Y_BottomAlign			= offset_Y;
		}
	}
	
	private static float GetHorizontalOffset(HorizontalAlignment hAlign)
	{
		switch(hAlign)
		{
			case HorizontalAlignment.Left:		return ( offset_X_toLeftAlign);
			case HorizontalAlignment.Center:	return ( offset_X_toCenterAlign);
			case HorizontalAlignment.Right:	return ( offset_X_toRightAlign);
		}
		// Reached only for values outside the enum, which get no offset; GetVerticalOffset does
		// the same.
		return 0;			
	}
	
	private static float GetVerticalOffset(VerticalAlignment vAlign)
	{
		switch(vAlign)
		{
			case VerticalAlignment.Top:		return ( offset_Y_TopAlign );
			case VerticalAlignment.Center:	return ( offset_Y_CenterAlign );
			case VerticalAlignment.Bottom:	return ( offset_Y_BottomAlign );
		}
		return 0;			
	}
	
	/// <summary>
	/// Scales uniformly by sizeFactorSelected, then shifts by the alignment offsets. This places
	/// the reference layout flush left, centered or right, and top, center or bottom, inside the
	/// actual screen.
	/// </summary>
	public static Rect CalculateProporcional_KeepAspect_AdjustPosForNewAspect(Rect apparent, HorizontalAlignment hAlign, VerticalAlignment vAlign)
	{
		CalculeOffsetForAspectFunctions();
		
		float	offset_X	=	GetHorizontalOffset(hAlign)	;	
		float	offset_Y	=	GetVerticalOffset(vAlign)		;
		
		return new Rect( ( apparent.x * sizeFactorSelected) +	offset_X, ( apparent.y * sizeFactorSelected) + offset_Y, apparent.width * sizeFactorSelected, apparent.height * sizeFactorSelected);
	}
	/// <summary>
	/// Static counterpart of the instance Rect overload, using the same per-axis scaling.
	/// </summary>
	public static Rect CalculateProporcional_Static(Rect apparent)
	{
		return new Rect(apparent.x * screenFactor.x, apparent.y * screenFactor.y, apparent.width * screenFactor.x, apparent.height * screenFactor.y);
	}
	
	protected Vector2 CalculateProporcional(Vector2 apparent)
	{
		return new Vector2(apparent.x * screenFactor.x, apparent.y * screenFactor.y);
	}
	//-----------------------------------------------------------------------------------
	/** \brief Aumenta o tamanho do retangulo proporcionalmente, ele identifica o centro antigo
	 * 			e mantem o novo retangulo no mesmo centro. 
	 * 	@param 	Rect	original	- o retangulo original.*/ 
	protected Rect CalculateProporcional_KeepCenter(ref Rect original)
	{
		return CalculateProporcional_KeepCenter(ref original, false);
	}
	
	//------------------
	protected Rect CalculateProporcional_KeepCenter(ref Rect original, bool topLeftScreenBased)
	{
		// Every KeepCenter overload ends in the Vector2-factor version. Overloads without a factor
		// use screenFactor, and float factors scale both axes equally.
		Rect 		result = new Rect();
		CalculateProporcional_KeepCenter(ref original, screenFactor, ref result, topLeftScreenBased);
		return 	result;
	}
	
	//------------------
	protected Rect CalculateProporcional_KeepCenter(ref Rect original, float factor)
	{
		Rect 		result = new Rect();
		Vector2	factor2	= new Vector2(factor, factor);
		CalculateProporcional_KeepCenter(ref original, factor2, ref result);
		return 	result;		
	}

	//------------------
	protected void CalculateProporcional_KeepCenter(ref Rect original, ref Rect result)
	{
		CalculateProporcional_KeepCenter(ref original, ref result, false);		
	}
	
	//------------------
	protected void CalculateProporcional_KeepCenter(ref Rect original, ref Rect result, bool topLeftScreenBased)
	{
		CalculateProporcional_KeepCenter(ref original, screenFactor, ref result, topLeftScreenBased);		
	}
	
	//------------------
	protected void CalculateProporcional_KeepCenter(ref Rect original, float factor, ref Rect result)
	{	
		Vector2	factor2	= new Vector2(factor, factor);
		CalculateProporcional_KeepCenter(ref original, factor2, ref result);
	}
	
	//------------------
	protected void CalculateProporcional_KeepCenter(ref Rect original, Vector2 factor, ref Rect result)
	{	
		CalculateProporcional_KeepCenter(ref original, factor, ref result, false);
	}
	
	//------------------
	protected void CalculateProporcional_KeepCenter(ref Rect original, Vector2 factor, ref Rect result, bool topLeftScreenBased)
	{
		// Example: a 100x40 rect at (200,100) with factor (2,2) becomes 200x80. moveX is 100 and
		// moveY is 40, which shifts it to (150,80), so its center (250,120) is unchanged.
		float 	newW			= original.width	* factor.x;
		float 	newH			= original.height	* factor.y;	
		
		float		moveX			= (newW - original.width);
		float		moveY			= (newH - original.height);

		float x,y;
		
		if(	topLeftScreenBased == false){
		x = original.x		- ( moveX / 2)	;
		y = original.y		- ( moveY / 2)	;
		}
		else
		{
		// In screen-based mode the position is scaled like the size, so the center is not
		// preserved.
		x = original.x		* factor.x;
		y = original.y		* factor.y;
		}
		
		result.Set(x,y,newW,newH);
	}
	
	//------------------
	protected void CalculateProporcional_Keep_TopRight(ref Rect original, ref Rect result)
	{
		float 	newW			= original.width	* screenFactor.x;
		float 	newH			= original.height	* screenFactor.y;	
		
		
		float		moveX			= (newW - original.width);
		float		moveY			= (newH - original.height);
		
		// Position is scaled per axis just as the size is, so the rectangle keeps its place
		// relative to the screen's top-left origin.
		float	x				= original.x		* widthFactor;
		float	y				= original.y		* heightFactor;
		
		result.Set(x,y,newW,newH);
	}
	
	//------------------
	protected Rect CalculateAbsolut(Rect relative, Rect absolutReference)
	{
		// Moves a rectangle given relative to absolutReference by that rectangle's position. The
		// size is kept.
		return new Rect(relative.x + absolutReference.x, relative.y + absolutReference.y, relative.width, relative.height);
	}
	
	//------------------
	 protected void RectLerp(ref Rect from, ref Rect to, ref Rect result, float t)
	{
		// Mathf.Lerp clamps t to 0..1, so each field moves from its value in from to its value in
		// to.
		result.Set(Mathf.Lerp(from.x, to.x, t) ,Mathf.Lerp(from.y, to.y, t) ,Mathf.Lerp(from.width, to.width, t) ,Mathf.Lerp(from.height, to.height, t)	);
	}
}
