using System.Collections.Generic;
using UnityEngine;


namespace Geek.Actions.Exec.OnBehavior
{
/// <summary>
/// Executa uma lista de ações se o objeto for desativado
/// </summary>
public class OnDisableExecute : MonoBehaviour
{
	
	public List<ActionGeneric> actions = new List<ActionGeneric>();
	
	/// <summary>
	/// Also runs when the object is destroyed or the scene unloads, because OnDisable fires then
	/// too.
	/// </summary>
	void OnDisable ()
	{
		ExecuteActions();
	}
	
	private void ExecuteActions() {
		// Null entries are not skipped and throw.
		foreach (ActionGeneric action in actions) {
			action.Execute ();
		}
	}
}
}
