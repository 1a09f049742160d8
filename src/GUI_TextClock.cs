/*
 * Draws a time given in seconds as an mm:ss clock built from five textures taken from the
 * GUI_TextImage character map. Start checks that 0-9 and ':' have textures and splits
 * textRect_Fixed into four equal digit slots around a separator of fixed width. It then shows 0.
 * SetTime reloads the textures only when the value changes, and OnGUI draws them while
 * GameFlags.showObjectivesInfo is set.
 */
using System;
using UnityEngine;

/** \brief Exibe o texto no formato 00:00 (ex. cronometro tempo)*/
public class GUI_TextClock : GUI_TextImage 
{	
	#region # -> VARIAVEIS
	public	GUIStyle			guiStyle		= new GUIStyle();
	/// <summary>
	/// Separator width in apparent units, scaled by widthFactor in Start.
	/// </summary>
	public	float				separatorWidth_Apparent;
	
	/// <summary>
	/// The initial -999 differs from the 0 set in Start, so that first SetTime loads the textures.
	/// </summary>
	private	int					currentTime		= -999;
	private	float				separatorWidth_Fixed;

	protected Texture2D			textureM1;
	protected Texture2D			textureM2;
	protected Texture2D			textureSEP;
	protected Texture2D			textureS1;
	protected Texture2D			textureS2;
	
	private Rect rectM1;
	private Rect rectM2;
	private Rect rectSEP;
	private Rect rectS1;
	private Rect rectS2;
	#endregion
	
	#region # -> INICILIZACAO
	//-------------------------------------------------
	protected override void Start ()
	{
		// base.Start builds textRect_Fixed and the character map, and the steps that follow read
		// both.
		base.Start ();
		separatorWidth_Fixed = separatorWidth_Apparent * widthFactor;
		ValidateTextures();
		CalcRectangles();
		SetTime(0);
	}
	
	//-------------------------------------------------
	private void ValidateTextures()
	{
		string msgErroDigitos = "Em [GUI_TextClock] falta algum digito ou separador do relogio";				
		  if (getTexture_For('0') == null || getTexture_For('1') == null
		  	||getTexture_For('2') == null || getTexture_For('3') == null
			||getTexture_For('4') == null || getTexture_For('5') == null
			||getTexture_For('6') == null || getTexture_For('7') == null
			||getTexture_For('8') == null || getTexture_For('9') == null
			||getTexture_For(':') == null )
		  {
				// Throwing here ends Start before the rectangles and the initial time are set.
				throw new UnityException(msgErroDigitos);
		}
		
	}
	
	//-------------------------------------------------
	private void CalcRectangles()
	{
		Rect			rect		= textRect_Fixed;
		
		// Example: a 250-wide rect with a 50-wide separator gives four digit slots 50 wide each.
		float			widthDig	= (rect.width - separatorWidth_Fixed)/4;
		float			heiDig		= rect.height;
		
		rectM1.Set(rect.x																			, rect.y , widthDig , heiDig);
		rectM2.Set(rectM1.x + rectM1.width														, rect.y , widthDig , heiDig);
		rectSEP.Set(rectM2.x + rectM2.width 													, rect.y , separatorWidth_Fixed , heiDig);
		rectS1.Set(rectSEP.x + rectSEP.width													, rect.y , widthDig , heiDig);
		rectS2.Set(rectS1.x + rectS1.width														, rect.y , widthDig , heiDig);				
	}
	#endregion
	
	#region # -> API	
	//-------------------------------------------------	
	public void SetTime(int newTimeSeconds)
	{	
		if(currentTime != newTimeSeconds)
		{
			currentTime = newTimeSeconds;
			// Characters 0 to 4 of the string are read as m, m, separator, s, s.
			string newTimeStr	= 	formatTimeShow(newTimeSeconds);	
			textureM1		= getTexture_For(newTimeStr[0]);
			textureM2		= getTexture_For(newTimeStr[1]);
			textureSEP		= getTexture_For(newTimeStr[2]);
			textureS1		= getTexture_For(newTimeStr[3]);
			textureS2		= getTexture_For(newTimeStr[4]);
		}
	}
	//-------------------------------------------------	
	private string formatTimeShow(int timeValue)
	{
		// Example: 125 seconds gives 02:05. So does 3725 seconds, because TimeSpan.Minutes leaves
		// out whole hours.
		TimeSpan t = new TimeSpan(0, 0, Convert.ToInt32(timeValue));
		
		return string.Format("{0}:{1}", t.Minutes.ToString("00"), t.Seconds.ToString("00"));
	}
	#endregion
	
	#region # -> DEBBUG	
	//-------------------------------------------------
    void OnGUI()
    {
		if(GameFlags.showObjectivesInfo)
		{	
			GUI.DrawTexture(rectM1	,textureM1, ScaleMode.StretchToFill);	
			GUI.DrawTexture(rectM2	,textureM2, ScaleMode.StretchToFill);	
			// The separator is scaled to fit and keeps its aspect, while the digits stretch to
			// fill their slots.
			GUI.DrawTexture(rectSEP	,textureSEP, ScaleMode.ScaleToFit);	
			GUI.DrawTexture(rectS1	,textureS1, ScaleMode.StretchToFill);	
			GUI.DrawTexture(rectS2	,textureS2, ScaleMode.StretchToFill);	
		}
    }
	#endregion
}
