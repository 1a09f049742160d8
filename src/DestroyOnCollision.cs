/*
 * Destroys this object wait seconds of real time after a body of at least otherMass hits it; a
 * later heavy hit restarts the countdown.
 */
using UnityEngine;

public class DestroyOnCollision : MonoBehaviour
{
	public float wait;
	private bool flagOnDestroy;
	private float timeStartDestroy;
	public float otherMass=3000;

	void Update ()
	{
		if (flagOnDestroy && Time.realtimeSinceStartup-timeStartDestroy>wait) {
			Destroy (this.gameObject);
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision) {
		Rigidbody2D otherRigDir=collision.gameObject.GetComponent<Rigidbody2D>();
		if (otherRigDir != null && otherRigDir.mass>=otherMass) {
			timeStartDestroy=Time.realtimeSinceStartup;
			flagOnDestroy=true;
		}
	}
}
