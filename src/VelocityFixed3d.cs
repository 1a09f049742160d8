/*
 * Start throws without a Rigidbody; Update then rewrites its velocity to the fixed value every
 * frame.
 */
using UnityEngine;

public class VelocityFixed3d : MonoBehaviour{
	public Vector3 velocity = new Vector3(0,0,0);
	
	
	void Start () {
		
		if(this.GetComponent<Rigidbody>() == null) {
			throw new UnityException("VelocityFixed precisa de um corpo rigido");
		}
		
	}
	void Update() {
		
		this.GetComponent<Rigidbody>().velocity = velocity;
		
		
	}
	
	
}
