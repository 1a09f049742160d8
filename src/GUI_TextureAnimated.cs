using UnityEngine;

/// <summary>
/// Moves and resizes a texture from the start rectangle to the end rectangle, swaps to LastTexture
/// at the end, waits, then starts again.
/// </summary>
public class GUI_TextureAnimated : GUI_Texture {
	
	//=========================================================
	// VARIAVEIS PUBLICAS
	//=========================================================
	public Texture2D LastTexture;
	public Rect textureRectEndApparent = new Rect(0, 0, 800, 480);
	[Range(0.01f, 10f)]
	public float interval = 1;
	public float waitToStart = 3;
	public float waitToResetInterval = 1;
		
	//=========================================================
	// CALCULOS EM TEMPO REAL
	//=========================================================
	protected Rect textureRectEndFixed = new Rect();
	private float starTime;
	private float currentFactor;
	private float currentInterval;
	private Texture2D showTexture;
	private Rect currentRect = new Rect(0, 0, 0, 0);
	
	
	protected override void Start () {
		base.Start();
		
		this.textureRectEndFixed = CalculateProporcional (textureRectEndApparent);
		
		// Real time is used, so the animation keeps running while the game time scale is zero.
		starTime = Time.realtimeSinceStartup + waitToStart;
		
		// Without a distinct end texture, the same texture is shown for the whole cycle.
		if(this.LastTexture == null)
			this.LastTexture = this.texture;
	}//fim do metodo
	
	protected override void OnGUI()
	{
		currentInterval = Time.realtimeSinceStartup - starTime;
		
		if(currentInterval < 0)
			return;
		
		// After the move plus the hold time, the cycle restarts from the start rectangle.
		if(currentInterval > interval + waitToResetInterval)
		{
			starTime = Time.realtimeSinceStartup;
			currentInterval = 0;
			currentRect = textureRectFixed;
			// nao precisa redesenhar, o da vez e o mesmo que o anterior
		}else{
			// Capped at 1 so the rectangle stays at its end during the hold time; e.g. 1.5 s into
			// a 1 s interval still gives 1.
			currentFactor = Mathf.Min(currentInterval / interval, 1); //dependendo do valor do "interval" a linha abaixo pode virar [currentFactor = currentInterval / interval;]
			
			RectLerp( ref textureRectFixed, ref textureRectEndFixed, ref currentRect, currentFactor);
		}
		
		// The end texture is shown only once the move has fully finished.
		showTexture = (currentFactor == 1) ? this.LastTexture : this.texture;
		
		GUI.DrawTexture(currentRect, showTexture);
	}
	
}//fim da classe
