/*
 * Condition component that passes when the player owns at least qtyDesired units of itemID,
 * reading the balance through LocalItems and tracing each step.
 */
using UnityEngine;
using System;

public class ConditionHasItem : ICondition {

  public string itemID = string.Empty;
  public int qtyDesired = 1;
	
	/// <summary>
	/// Throws at start for an empty itemID or for a qtyDesired of zero or less.
	/// </summary>
	private void Start() {
    if(string.IsNullOrEmpty(this.itemID)) {
			throw new UnityException("Informe o ItemID que sera verificado no [ConditionHasItem]");
    }

    if(this.qtyDesired <= 0) {
			throw new UnityException("Em [ConditionHasItem] [qtyDesired] tem que ser maior que zero");
    }
	}
	
	private void Update() {
	}
	
	/// <summary>
	/// Example: a balance of 2 with qtyDesired 1 gives true. An unknown item reads as balance 0,
	/// since GetItemBalance returns 0 on its own errors, and so gives false. Any exception raised
	/// here is traced with its message and stack, and the result stays false.
	/// </summary>
	protected override bool _Check() {
    bool result = false;

    GameData.Tracer.Write(string.Format("ConditionHasItem._Check() - Verificando se o jogador tem o ItemID: {0}", this.itemID));

    try {
      int itemBalance = TelleVia.Store.LocalItems.GetItemBalance(this.itemID);
      GameData.Tracer.Write(string.Format("ConditionHasItem._Check() - ItemBalance = {0}.  Desired = {1}", itemBalance, this.qtyDesired));

      if(itemBalance >= this.qtyDesired) {
        result = true;
        GameData.Tracer.Write(string.Format("ConditionHasItem._Check() - ItemBalance OK"));
      } else {
        GameData.Tracer.Write(string.Format("ConditionHasItem._Check() - ItemBalance NOK"));
      }

    }
    catch(Exception ex) {
      GameData.Tracer.Write(string.Format("ConditionHasItem._Check() - Erro ao verificar se o jogador tem o ItemID: {0}", this.itemID));
      GameData.Tracer.Write(string.Format("ConditionHasItem._Check() - Erro: {0}", ex.Message));
      GameData.Tracer.Write(string.Format("ConditionHasItem._Check() - Erro: {0}", ex.StackTrace));
    }
    return result;
	}	
}
