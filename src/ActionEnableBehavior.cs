/*
 * Action that enables every listed behaviour; it never disables any, so running it again changes
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;


public class ActionEnableBehavior : ActionGeneric {

	public List<Behaviour> behaviors = new List<Behaviour>();
	
	public override void Execute ()
	{
		foreach (Behaviour behaviourItem in behaviors) {
			behaviourItem.enabled = true;
		}
	}
	
}
