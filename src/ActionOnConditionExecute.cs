using AlnoRo.Actions;
using UnityEngine;

/// <summary>Quando a condiçao a ser verificada for verdadeira realiza a lista de ações</summary>
public class ActionOnConditionExecute : ActionsExecutioner {

	/// <summary>A instancia da condição a ser verificada</summary>
	public ICondition condition;
	

	/// <summary>
	/// Executed on Execute() just checks the condition and trigger actions if true
	/// </summary>
	public override void Execute() {
		// A null condition, or one that returns false, runs nothing.
		if (null != condition && condition.Check()) {
			//se for condição verdadeira, executa as ações
			ExecuteActions();
		}
	}
	
}
