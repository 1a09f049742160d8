/*
 * Turns an Animator on when executed; by default Awake turns it off so it waits for Execute.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayAnimationAction : ActionGeneric {
  public Animator animator;
  public bool startDisabling = true;
  
  void Awake() {
    if(startDisabling && null != animator) {
      animator.enabled = false;
    }
  }

	public override void Execute () {
    if(null != animator) {
      animator.enabled = true;
    }
	}
}
