using UnityEngine;

[ExecuteInEditMode]
public class SetLayer : MonoBehaviour 
{
	/** \brief O layer a ser ativado neste object. */
	[Range(0,31)]
	public int setLayer;
		
	//-------------------------------------------	
	void OnEnable () 
	{
		Set();
		// Turns itself off after applying the layer, so it runs once per enable, in edit mode as
		// well.
		enabled = false;
	}
	//-------------------------------------------	
	private void Set()
	{
		if(setLayer != gameObject.layer)
		{
			gameObject.layer	= setLayer;
		}
	}
}
