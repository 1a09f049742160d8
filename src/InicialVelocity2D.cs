/*
 * Sets the inherited 2D body's velocity once at start from an inspector value, throwing when there
 * is no body.
 */
using UnityEngine;

public class InicialVelocity2D : MonoBehaviourPhysic2D {
	public Vector2 initialVelocity = new Vector2(0,0);
	
	
	void Start () {
		
		if(body2D == null) {
			throw new UnityException("o script [InicialVelocity2D] deve ser usado em um corpo com RigidBody2D");
		}
		body2D.velocity = initialVelocity;
	}
	
}
