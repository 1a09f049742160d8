using System.Collections.Generic;
using UnityEngine;



/// <summary>Representa uma ação isolada a ser realizado numa situação (como por exemplo, no Awake) e geralmente temporizada.
/// <remarks>Aplica raciocínio do padrão [Command].</remarks></summary>
public abstract class ActionGeneric : MonoBehaviour {
	
	/// <summary>
	/// A free note for the Inspector that the code never reads.
	/// </summary>
	public string Comentario = string.Empty;
	
	/// <summary>Método que realiza a ação em si</summary>
	public abstract void Execute();

	/// <summary>Executa todas as ações listadas no array </summary>
	/// <param name="actions"></param>
	public static void ExecuteAll(List<ActionGeneric> actions) {
		// Null entries are skipped, but a null list throws.
		foreach(ActionGeneric action in actions) {
			
			//se não estiver nulo
			if(null != action) {
				// Runs in list order, and an action that throws stops the rest.
				action.Execute();	
			}
		}
	}
	
	/// <summary>
	/// Inspector text, empty unless a subclass overrides it.
	/// </summary>
	public virtual string BriefInspector {
		get { return string.Empty; }
	}
}
