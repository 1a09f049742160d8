/*
 * When executed, optionally switches a Rigidbody2D between frozen and free rotation and sets its
 * kinematic flag, each change gated by its own bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateRigidBody2DAction : ActionGeneric {
  public Rigidbody2D selectedBody;
  public bool changeFixedAngle;
  public bool fixedAngleValue;
  public bool changeIsKinematic;
  public bool isKinematicValue;

  private Rigidbody2D body2D;

	// Use this for initialization
	void Awake () {
    body2D = gameObject.GetComponent<Rigidbody2D>();
    // Without an assigned body it uses this object's Rigidbody2D, throwing if none exists.
    if(null == selectedBody) {
      if(null == body2D) {
        throw new UnityException("[UpdateRigidBody2DAction] deve ser usado com um [rigidbody2D] no objeto "+gameObject.name);
      }
      selectedBody = body2D;
    }
	}
	
	public override void Execute () {
    if(changeFixedAngle) {
      // Assigning constraints replaces them all, so false also clears any position freezes.
      selectedBody.constraints = fixedAngleValue ? RigidbodyConstraints2D.FreezeRotation : RigidbodyConstraints2D.None;
    }
    if(changeIsKinematic) {
      selectedBody.isKinematic = isKinematicValue;
    }
	}
}
