/*
 * When Execute runs, sets the physics layer of who, or of this object if who is unset, to the
 * named layer.
 */
using System;
using UnityEngine;

public class SetLayerAction : ActionGeneric
{

	[Tooltip("Ao executar\nmudará o layer do GameObject para este aqui")]
	public string toLayerName;

	[Tooltip("[Opcional]\nQual objeto sera alterado... null =  este mesmo")]
	public GameObject who;

	// Use this for initialization
	void Awake()
	{
		if (null == who)
		{
			who = gameObject;
		}

		try
		{
			int result = LayerMask.NameToLayer(toLayerName);
			// Unknown names give -1. The exception is caught just below and only logged, so Awake
			// always completes.
			if (result < 0 || result > 31)
			{
				throw new UnityException("[SetLayerAction][Awake] Layer Invalido: \"" + toLayerName + "\"");
			}
		}
		catch (Exception e)
		{
			Debug.LogError("[SetLayerAction][Awake] Erro em LayerMask.NameToLayer(toLayerName). " + e.Message);
		}
	}

	public override void Execute()
    {
		who.layer = LayerMask.NameToLayer(toLayerName);
	}


}
