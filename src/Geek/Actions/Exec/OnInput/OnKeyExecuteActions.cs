using System.Collections.Generic;
using Geek.Keys;
using UnityEngine;


namespace Geek.Actions.Exec.OnInput
{
/// <summary>
/// Executa uma lista de ações baseado em um evento de uma tecla do teclado
/// </summary>
public class OnKeyExecuteActions : MonoBehaviour
{
	
	public KeyCode key = KeyCode.Return;
	
	public KeyEventType eventType = KeyEventType.Keep;
	
	public List<ActionGeneric> actions = new List<ActionGeneric>();
	
	void Update ()
	{
		
		// Keep runs the actions on every frame the key is held, not just once.
		switch (eventType) {
			
		case KeyEventType.Down:
			if (Input.GetKeyDown (key)) {
				ActionGeneric.ExecuteAll (actions);
			}
			break;
			
		case KeyEventType.Keep:
			if (Input.GetKey (key)) {
				ActionGeneric.ExecuteAll (actions);
			}
			break;
			
		case KeyEventType.Up:
			if (Input.GetKeyUp (key)) {
				ActionGeneric.ExecuteAll (actions);
			}
			break;
		}
	}
}
}
