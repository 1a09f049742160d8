using UnityEngine;


/// <summary>Essa ação serve para aplicar ou não uma interpolação de cor durante um tempo em determinado objeto pai</summary>
public class ActionApplyColor : ActionGeneric
{

	/// <summary>Cor inicial do objeto pai e dos filhos relacionados</summary>
	public Color initialColor = Color.white;

	/// <summary>Cor final da objeto pai e dos filhos relacionados</summary>
	public Color finalColor = Color.white;

	/// <summary>Tempo que isso vai durar. Se 0 o tempo será instantâneo.</summary>
	public float smoothTime;

	private float startTime;
	private Ferr2DT_PathTerrain _ferrFound;
	private Renderer _rendererFound;

	void Awake ()
	{
		// Stays disabled until Execute, so Update only runs while a fade is in progress.
		this.enabled = false;
		_rendererFound = GetComponent<Renderer> ();

		if (_rendererFound == null) {
			// Thrown on purpose, so a misplaced component shows up at load time.
			throw new UnityException ("O script [] so pode ser usado em objetos com Renderer");
		}

		// Optional; when it is present, ApplyThisColor throws after setting the vertex color.
		_ferrFound = this.gameObject.GetComponent<Ferr2DT_PathTerrain> ();
	}

	void OnEnable ()
	{
		// Guards a null renderer, since Awake throws before this point.
		if (this._rendererFound == null) {
			this.enabled = false;
			return;
		}
		// Enabling with smoothTime 0 applies finalColor once and turns itself off.
		if (smoothTime == 0) {
			ApplyColorDirectly ();
			this.enabled = false;
		} else {
			// The fade starts from this moment, so re-enabling it starts over from initialColor.
			startTime = Time.realtimeSinceStartup;
		}
	}

	override public void Execute ()
	{
		if (smoothTime == 0) {
			ApplyColorDirectly ();
		} else {
			// Enabling triggers OnEnable, which records the start time for Update.
			this.enabled = true;
		}
	}

	private void ApplyColorDirectly ()
	{
		ApplyThisColor (finalColor);
	}

	private void ApplyThisColor (Color newColor)
	{
		// Apply color:
		MaterialPropertyBlock block = new MaterialPropertyBlock ();
		// Reads the current block first so other properties already set on the renderer are kept.
		_rendererFound.GetPropertyBlock (block);
		// Color goes through a property block, so the shared material is left unchanged.
		block.SetColor ("_Color", newColor);
		_rendererFound.SetPropertyBlock (block);

		if (_ferrFound != null) { 
			_ferrFound.vertexColor = newColor;
			throw new UnityException ("FERR2D - A ActionGeneric ActionApplyColor precisa ser adaptada. Ferr2DT_PathTerrain.RecreatePath nao existe mais");
		}
	}

	public void Update ()
	{
		// The factor is clamped to 0..1; with smoothTime 2, 1 s in gives 0.5, halfway between the
		// colors.
		float factor = Mathf.InverseLerp (0, this.smoothTime, Time.realtimeSinceStartup - startTime);
		Color newColor = Color.Lerp (initialColor, finalColor, factor);
		ApplyThisColor (newColor);
		// The last frame applies finalColor exactly before the component stops.
		if (factor >= 1) {
			this.enabled = false;
		}
	}

}
