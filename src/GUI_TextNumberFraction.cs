/*
 * Draws two integers side by side in one row: the first number, a separator image, then the second
 * number. The row has 2 × numberOfDigits + 1 equal slots. The first number is right-aligned by
 * filling its leading slots with textureTransparent, while the second starts right after the
 * separator. Start validates the digit, separator and transparent textures and lays out the slots.
 * SetNumber1 and SetNumber2 refresh their texture lists only on change, and another script must
 * call OnGUI_ManualCall from its OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUI_TextNumberFraction : GUI_TextImage 
{	
	#region # -> VARIAVEIS
	public	GUIStyle			guiStyle		= new GUIStyle();
	public	string				Description		= string.Empty;
	
	public	int					numberOfDigits	= 2;
	
	private	int					currentNumber1	= -1;
	private	int					currentNumber2	= -1;
	
	protected List<Texture2D>   textureDigit1List= new List<Texture2D>();
	protected List<Texture2D>   textureDigit2List= new List<Texture2D>();
	/// <summary>
	/// Scratch index of the slot for the current digit of the second number.
	/// </summary>
	private int indexRetangle = 0;
	
	/// <summary>
	/// CalcRectangles overwrites existing entries in place and appends missing ones, so calling it
	/// again after a resize reuses the list.
	/// </summary>
	public List<Rect>	 		rectChars		= new List<Rect>();
	
	public Texture2D textureSeparator;
	
	public Texture2D textureTransparent;
	#endregion
	
	#region # -> INICIALIZACAO
	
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
		  if(null == textureSeparator)
		  {
			  throw new UnityException("Falta o separador do [GUI_TextNumberFraction]");
		  }
		  if(null == textureTransparent)
		  {
			  throw new UnityException("Falta o separador do [textureTransparent]");
		  }
		  
	}
	
	//-------------------------------------------------
	public void CalcRectangles()
	{
		Rect	rect		= textRect_Fixed;
		
		// Example: numberOfDigits 2 gives 5 slots. Slots 0-1 hold the first number, slot 2 the
		// separator and slots 3-4 the second number.
		int numTotal	= numberOfDigits*2 + 1; //O + 1 eh o separador;
		float	widthDig	= (rect.width)/numTotal;
		float	heiDig		= rect.height;

		for(int i=0; i< numTotal; i++)
		{
			Rect	r = new Rect(rect.x + i*widthDig, rect.y , widthDig , heiDig); 
			if(rectChars.Count <= i)
			{
				rectChars.Add(r);
			}
			else
			{
				rectChars[i] = r;
			}
		}
	}
	
	#endregion
	
	#region # -> API	
	//-------------------------------------------------	
	public void SetNumber1(int newNumber)
	{	
		if(currentNumber1 != newNumber)
		{
			currentNumber1		= newNumber;
			
			string 		newTimeStr	= 	currentNumber1.ToString();
		
			textureDigit1List.Clear();
			
			// Adds one transparent texture per missing digit. With 3 digits, 7 becomes
			// transparent, transparent, 7.
			for(int i=numberOfDigits; i>newTimeStr.Length; i--)
			{
				textureDigit1List.Add(textureTransparent);
			}

			char[] array				= newTimeStr.ToCharArray();
		
			foreach(char c in array)
			{	
				textureDigit1List.Add(getTexture_For(c));
			}
		}		
	}
	
	//-------------------------------------------------	
	public void SetNumber2(int newNumber)
	{	
		if(currentNumber2 != newNumber)
		{
			currentNumber2		= newNumber;
			
			string 		newTimeStr	= 	currentNumber2.ToString();
		
			textureDigit2List.Clear();

			// No padding here, so a shorter second number leaves the rightmost slots empty.
			char[] array				= newTimeStr.ToCharArray();
		
			foreach(char c in array)
			{	
				textureDigit2List.Add(getTexture_For(c));
			}
		}		
	}

	//-------------------------------------------------	
	public void OnGUI_ManualCall()
	{
		if(GameFlags.showObjectivesInfo)
		{
			// Limited to numberOfDigits so the first number never draws into the separator slot.
			for(int i=0; i < this.textureDigit1List.Count && i < this.numberOfDigits; i++)
			{
				GUI.DrawTexture(rectChars[i], textureDigit1List[i], ScaleMode.StretchToFill);	
			}
			//---------------------------
			GUI.DrawTexture(rectChars[this.numberOfDigits], textureSeparator, ScaleMode.StretchToFill);				
			//---------------------------
			for(int i=0; i < this.textureDigit2List.Count && i < this.numberOfDigits; i++)
			{
				// Skips the first number's slots and the separator. With 2 digits, i of 0 draws in
				// slot 3.
				this.indexRetangle = i + this.numberOfDigits + 1;
				GUI.DrawTexture(rectChars[indexRetangle], textureDigit2List[i], ScaleMode.StretchToFill);	
			}
		}
	}
	#endregion
}
