/*
 * Draws one texture on every OnGUI call in textureRectFixed, the screen rectangle that
 * CalculateRectangles derives from textureRectApparent through CalculateProporcional in GUI_BASE.
 */
using UnityEngine;

public class GUI_Texture : GUI_BASE {
	
	//=========================================================
	// VARIAVEIS PUBLICAS
	//=========================================================
	public Texture2D texture;
	public Rect textureRectApparent = new Rect(0, 0, 800, 480);
	protected Rect textureRectFixed = new Rect();
	
	//=========================================================
	// CALCULOS EM TEMPO REAL
	//=========================================================
	
	
	protected override void Start () {
		base.Start();
		
		// A missing texture aborts Start with an exception.
		if(null == texture)
		{
			throw new UnityException("Falta a [texture] no GUI_Texture");
		}
	}//fim do metodo
	
	protected override void CalculateRectangles()
	{
		textureRectFixed = CalculateProporcional (textureRectApparent);
	}
	
	/// <summary>
	/// Virtual so that a subclass can replace the drawing.
	/// </summary>
	protected virtual void OnGUI()
	{
		GUI.DrawTexture(textureRectFixed,texture);
	}
	
}//fim da classe
