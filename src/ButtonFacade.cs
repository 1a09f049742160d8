/*
 * Forwards a touch-up event to each Button_Base in buttonsListeners, in list order, so a single
 * touch target can drive several buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonFacade : MonoBehaviour
{
	public List<Button_Base> buttonsListeners = new List<Button_Base>();

	public void OnTouchUp ()
	{
		foreach (Button_Base listener in buttonsListeners) {
			listener.OnTouchUp ();
		}

	}

}
