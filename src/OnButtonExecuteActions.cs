using System.Collections.Generic;
using Geek.Keys;
using UnityEngine;


/// <summary>
/// Executa uma lista de ações baseado em um evento de um input qualquer
/// </summary>
public class OnButtonExecuteActions : MonoBehaviour
{
	
	public string inputName = string.Empty;
	
	public KeyEventType eventType = KeyEventType.Keep;
	
	public List<ActionGeneric> actions = new List<ActionGeneric>();
	
	void Update ()
	{
		
		// Keep runs the actions on every frame the button is held.
		switch (eventType) {
			
		case KeyEventType.Down:
			// inputName must be set up in the Input Manager; an unknown name makes Unity throw
			// here.
			if (Input.GetButtonDown (inputName)) {
				ActionGeneric.ExecuteAll (actions);
			}
			break;
			
		case KeyEventType.Keep:
			if (Input.GetButton (inputName)) {
				ActionGeneric.ExecuteAll (actions);
			}
			break;
			
		case KeyEventType.Up:
			if (Input.GetButtonUp (inputName)) {
				ActionGeneric.ExecuteAll (actions);
			}
			break;
		}
	}

}
