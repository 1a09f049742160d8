using UnityEngine;

public class AplicarCorSobreTudo : ActionGeneric
{

	public bool selfDestroyAfterStart;
	
	public Color ambienteColor = Color.white;
	
	/// <summary>If false, the color is not applied on Start</summary> 
	public bool applyOnStart = true;

	/// <summary>
	/// Applies in Start, then destroys the whole GameObject if asked.
	/// </summary>
	void Start ()
	{

		if(applyOnStart) {
			Execute ();
		}

		if(selfDestroyAfterStart) {
			// Destroys the GameObject, not only this component; the ambient color it set stays.
			Destroy(this.gameObject);
		}

	}
	
	public override void Execute ()
	{
		RenderSettings.ambientLight = ambienteColor;
	}
}
