/*
 * Maps characters to textures for image-based text: in Start, the i-th char of chars is paired
 * with the i-th entry of textures. The base class recalculation scales textRect_Apparent into
 * textRect_Fixed. Subclasses look up glyphs with getTexture_For.
 */
using System.Collections.Generic;
using UnityEngine;

/** \brief	Recebe uma lista de caracteres para montar o texto e um arquivo de textura da imagem do caractere. */
public class GUI_TextImage  : GUI_BASE {
	
	#region # -> VARIAVEIS
	public	Rect			textRect_Apparent;
		
	/// <summary>
	/// Screen-space rectangle, written by CalculateRectangles on each recalculation.
	/// </summary>
	[HideInInspector]
	public	Rect			textRect_Fixed;

	public	string			chars								= string.Empty;
	public	List<Texture2D>	textures						= new List<Texture2D>();
	
	private	Dictionary<char, Texture2D> charTextureDictionary = new Dictionary<char, Texture2D>();
	
	#endregion
	
	#region # -> INICILIZACAO
		
	//-------------------------------------------------
	protected override void	Start()			
	{
		base.Start();
		MountDictionary();
	}
	
	//-------------------------------------------------
	protected override void	CalculateRectangles()
	{	
		// Position and size are both scaled per axis by screenFactor.
		CalculateProporcional_Keep_TopRight(ref textRect_Apparent, ref textRect_Fixed);
	}
	
	//-------------------------------------------------
	private void MountDictionary()
	{
		// Cleared so that a repeated call rebuilds the map from the current fields.
		charTextureDictionary.Clear();
		for(int i=0; i < chars.Length; i++)
		{
			char c	= chars[i];
			if(charTextureDictionary.ContainsKey(c))
			{	
				throw new UnityException("[GUI_TextImage].[chars] contem o duplicado o caractere("+c+")");
			}
			// Textures beyond chars.Length are ignored, and a char with no matching texture
			// throws.
			if(i >= textures.Count)
			{ 
				throw new UnityException("[GUI_TextImage] tem mais [chars] que [textures]");
			}
			
			charTextureDictionary[c] = textures[i];
		}
	}
	#endregion
	
	#region # -> API
	//-------------------------------------------------
	protected Texture2D getTexture_For(char c)
	{ 
		if(charTextureDictionary.ContainsKey(c))
		{ 
			return charTextureDictionary[c];
		}
		// Characters not in the map return null, which the subclasses' validation checks for.
		return null;
	}
	
	#endregion
	
}
