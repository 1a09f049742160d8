using AlnoRo.Actions;
using UnityEngine;

/// <summary>
/// Quando a condiçao a ser verificada for verdadeira realiza a lista de ações
/// </summary>
public class OnConditionExecute : ActionsExecutioner
{

	/// <summary>
	/// A instancia da condição a ser verificada
	/// </summary>
	public ICondition condition;

	public bool checkOnAwake;
	public bool checkOnEnable;

	/// <summary>
	/// Only checks at the points set in the Inspector; Execute from the base class runs the actions
	/// without checking the condition.
	/// </summary>
	void Awake() {
		if (checkOnAwake) {
			Check();
		}
	}

	/// <summary>
	/// Awake and OnEnable both run on first activation, so setting both flags runs the actions
	/// twice.
	/// </summary>
	void OnEnable() {
		if (checkOnEnable) {
			Check();
		}
	}

	void Check()
	{
		// A null condition runs nothing.
		if (null != condition && condition.Check ()) {
			//se for condição verdadeira, executa as ações
			ExecuteActions();
		}
	}
}
