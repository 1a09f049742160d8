using System.Collections.Generic;
using UnityEngine;


namespace Geek.Actions.Exec.OnInput
{
/// <summary>
/// Quando esse GameObject for tocado, executa a lista de ações
/// </summary>
public class OnTouchExecute : TouchablePhaseFiltered
{
	
	public List<ActionGeneric> actions = new List<ActionGeneric>();
	
	protected override void Awake ()
	{
		base.Awake ();
		
	}
	
	/// <summary>
	/// Runs the whole list on each touch that passes the phase filter of the base class.
	/// </summary>
	public override void TouchingFiltered (TouchInfo touch)
	{
		ActionGeneric.ExecuteAll (actions);
	}
	

}
}
