/*
 * Abstract base holding an internalItemCode, empty by default, whose _Check returns false unless a
 * subclass overrides it.
 */
using UnityEngine;

namespace TelleVia.Store.Conditions {
  public abstract class IItemAvailableCondition : ICondition {

    public string internalItemCode;
    protected IItemAvailableCondition() {
      this.internalItemCode = string.Empty;
    }

    protected override bool _Check() {
      return false;
    }
	}
}
