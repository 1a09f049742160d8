/*
 * When touched, calls Execute on the assigned action. The touch details are not used, and with no
 * action nothing happens.
 */
using UnityEngine;

public class OnTouchAction : TouchableObject
{
	public ActionGeneric action;

	public override void Touching (TouchInfo touch)
	{
		if (null != action) {
			action.Execute ();
		}
	}
}
