/*
 * When touched, calls Execute on each action in list order and skips null entries. The touch
 * details are not used.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnTouchActions : TouchableObject
{
	public List<ActionGeneric> actions = new List<ActionGeneric>();

	public override void Touching (TouchInfo touch)
	{
		foreach (ActionGeneric action in actions) {
			if (null != action) {
				action.Execute ();
			}
		}
	}
}
