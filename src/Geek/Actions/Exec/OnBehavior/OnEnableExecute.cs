using System.Collections.Generic;
using UnityEngine;

namespace Geek.Actions.Exec.OnBehavior
{
/// <summary>
/// Executa uma lista de ações se o objeto for ativado
/// </summary>
public class OnEnableExecute : MonoBehaviour
{
	
	public List<ActionGeneric> actions = new List<ActionGeneric>();
	
	/// <summary>
	/// Also runs on the first activation, right after Awake.
	/// </summary>
	void OnEnable ()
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
