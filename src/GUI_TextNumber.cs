/*
 * Draws an integer as a row of digit textures from the GUI_TextImage character map. Start checks
 * that digits 0-9 have textures and divides textRect_Fixed into numberOfDigits equal slots.
 * SetNumber rebuilds the texture list only when the number changes. OnGUI_ManualCall, which
 * another script must call from its OnGUI, draws the digits from the first slot onward.
 */
using System.Collections.Generic;
using UnityEngine;


public class GUI_TextNumber : GUI_TextImage 
{

	#region # -> VARIAVEIS
	public	GUIStyle			guiStyle		= new GUIStyle();
	public	string				Description		= string.Empty;
	
	public	int					numberOfDigits	= 2;
	
	/// <summary>
	/// Starts at -1, so the first SetNumber with any other value fills textureDigitList.
	/// </summary>
	private	int					currentNumber	= -1;
	
	protected List<Texture2D>   textureDigitList= new List<Texture2D>();

	private List<Rect>	 		rectChars		= new List<Rect>();
	#endregion
	
	
	#region # -> INICILIZACAO
	//-------------------------------------------------
	protected override void	Start()			
	{
		base.Start();
		ValidateTextures();
		CalcRectangles();
	}
	
	//-------------------------------------------------
	private void ValidateTextures()
	{
		string msgErroDigitos = "Em [GUI_TextSimple] falta algum char";				
		  if (getTexture_For('0') == null || getTexture_For('1') == null
		  	||getTexture_For('2') == null || getTexture_For('3') == null
			||getTexture_For('4') == null || getTexture_For('5') == null
			||getTexture_For('6') == null || getTexture_For('7') == null
			||getTexture_For('8') == null || getTexture_For('9') == null)
		  		{
				throw new UnityException(msgErroDigitos);
		}
		
	}
	
	//-------------------------------------------------
	private void CalcRectangles()
	{
		Rect	rect		= textRect_Fixed;
		
		// Example: a 120-wide rect with numberOfDigits 3 gives slots 40 wide at x, x+40 and x+80.
		float	widthDig	= (rect.width)/numberOfDigits;
		float	heiDig		= rect.height;

		for(int i=0; i<numberOfDigits; i++)
		{
			Rect	r = new Rect(rect.x + i*widthDig, rect.y , widthDig , heiDig); 
			// Slots are appended once, so they follow textRect_Fixed as it was at Start.
			rectChars.Add(r);
		}
	}
	
	#endregion
	
	#region # -> API	
	//-------------------------------------------------	
	public void SetNumber(int newNumber)
	{	
		if(currentNumber != newNumber)
		{
			currentNumber		= newNumber;
			
			string 		newTimeStr	= 	currentNumber.ToString();
		
			textureDigitList.Clear();

			char[] array				= newTimeStr.ToCharArray();
		
			foreach(char c in array)
			{	
				// Characters not in the map add null entries.
				textureDigitList.Add(getTexture_For(c));
			}
		}
	}

	//-------------------------------------------------	
	public void OnGUI_ManualCall()
	{
		if(GameFlags.showObjectivesInfo)
		{
			// Digits beyond the slot count are not drawn. With two slots, 123 shows only 12.
			for(int i=0; i < textureDigitList.Count && i < rectChars.Count; i++)
			{
				GUI.DrawTexture(rectChars[i], textureDigitList[i], ScaleMode.StretchToFill);	
			}
		}
	}
	#endregion
}
