using System;
using UnityEngine;



/// <summary>
/// Same behavior as ActionActivateGameObject: sets the active flag of who.
/// </summary>
public class ActivationAction : ActionGeneric {

	/// <summary>GameObject que vai receber o comando</summary>
	public GameObject who;

	/// <summary>Valor do Activate que será aplicado sobre o GameObject</summary>
	public Boolean activate = true;

	public override void Execute ()
	{
		// who must be assigned, or this throws.
		who.SetActive (activate);
	}

}
