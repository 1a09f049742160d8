/*
 * Action that sets the target object's active state to the activate flag.
 */
using System;
using UnityEngine;


public class ActionActivateGameObject : ActionGeneric {

	public GameObject who;
	public Boolean activate = true;
		
	override public void Execute ()
	{
		who.SetActive (activate);
	}
}
