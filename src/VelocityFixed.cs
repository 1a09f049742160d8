/*
 * Sets the 2D body's velocity each time it is enabled and zeroes it when disabled; enabling
 * without a body throws.
 */
using UnityEngine;

public class VelocityFixed : MonoBehaviourPhysic2D{
	public Vector2 velocity = new Vector2(0,0);
	
	void OnEnable() {
		
		if(body2D == null) {
			throw new UnityException("VelocityFixed precisa de um corpo rigido");
		}
		
		body2D.velocity = velocity;
	}
	
	void OnDisable() {
		
		if(body2D != null) {
			body2D.velocity = new Vector2(0,0);
		}
		
	}
	
	
}
