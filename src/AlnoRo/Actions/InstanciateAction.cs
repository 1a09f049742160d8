using System;
using UnityEngine;

namespace AlnoRo.Actions
{

/// <summary>
/// ExecuteInEditMode means Unity also runs it in the editor without Play mode.
/// </summary>
[ExecuteInEditMode]
public class InstanciateAction : ActionGeneric
{

	/// <summary>
	/// The GameObject to be instantiated
	/// </summary>
	public GameObject whoInstantiate;
	
	/// <summary>
	/// The object reference. This object coordenate system will be used when new instance is created
	/// </summary>
	public GameObject initialPositionRef;
	
	public string setNameTo = string.Empty;

	public override string BriefInspector {
		get {
			return "Instancia um GameObject na cena";
		}
	}
	
	/// <summary>
	/// Instanciate the GameObject
	/// </summary>
	public override void Execute ()
	{
		// Both whoInstantiate and initialPositionRef must be set; a null one throws here.
		GameObject newGo = GameObject.Instantiate (whoInstantiate, 
					this.initialPositionRef.transform.position, 
					this.initialPositionRef.transform.rotation) as GameObject;
		
		// The as-cast yields null if the clone is not a GameObject, and then no rename happens.
		if (null != newGo) {
			AfterCreated(newGo);
		}
		
	}
	
	private void AfterCreated(GameObject created) {
		
		// An empty setNameTo keeps the Unity clone name, which ends in "(Clone)".
		if (!String.IsNullOrEmpty(setNameTo)) {
			try
			{
				created.name = setNameTo;
			}
			catch(Exception e)
			{
				Debug.LogWarning(e.Message);
			}
		}
		
	}
}
}
