using System.Collections.Generic;
using AlnoRo.Actions;
using UnityEngine;

namespace AlnoRo.Actions
{
	/// <summary>
	/// A generic actions executioner. Re-implement Execute() to decide when actions list will be executed
	/// </summary>
	public abstract class ActionsExecutioner : ActionGeneric
	{
	
		/// <summary>Lista de ações que serão executadas</summary>
		[Tooltip("Lista de ações que serão executadas")]
		public List<ActionGeneric> actions = new List<ActionGeneric>();

		/// <summary>
		/// Runs every action in the list with no condition.
		/// </summary>
		public override void Execute()
		{
			ExecuteActions();
		}
		
		/// <summary>
		/// Executes the actions
		/// </summary>
		protected void ExecuteActions() {
			// Unlike ExecuteAll, null entries are not skipped and throw here.
			foreach (ActionGeneric action in actions) {
				action.Execute();
			}
		}
	}
}
