/*
 * Each physics step a rigidbody stays inside this object's trigger, pulls it toward this object's
 * position with an inverse-square force.
 */
using UnityEngine;

public class GravityCenter2D : MonoBehaviour {
	
	private	float constG = 6.674287f * Mathf.Pow(10, -11);
	private float MOON_MASS  =  7.36f * Mathf.Pow(10, 22);
	private float EARTH_MASS =  5.972f* Mathf.Pow(10, 24);
	
	public float gForceMultiplier	= 1000;
	public float myMass				= 7.36f * Mathf.Pow(10, 22);
		
	public float minDistance		= 100;
	#region # -> INICIALIZACAO 
	//------------------
	void Start () 
	{
		
	}
	
	//------------------
	void Update () 
	{
		
	}
	#endregion
	#region # -> TRIGGER GRAVIDADE
	//------------------
	void OnTriggerEnter2D(Collider2D other)
	{
	}
	//------------------
	void OnTriggerStay2D(Collider2D other)
	{
		Rigidbody2D rigidb	= other.gameObject.GetComponent<Rigidbody2D>();

		// Skips overlapping colliders that are themselves triggers, and stops pulling when this
		// component is disabled.
		if(enabled && rigidb != null && other.isTrigger == false) //Precisa ser : rigidb != null && other.isTrigger == false
		{
			ApplyGravityOn(rigidb);
		}
	}
	//------------------
	void OnTriggerExit2D(Collider2D other)
	{
	}
	#endregion	
	#region # -> APLICA GRAVIDADE
	//------------------
	void ApplyGravityOn(Rigidbody2D body)
	{
		if(body.gameObject != gameObject)
		{
			Vector2 targetPos	= body.gameObject.transform.position;
			Vector2 planetPos	= gameObject.transform.position;
				
			Vector2 apply		= planetPos - targetPos;
			
			// Distance is clamped to at least minDistance. With minDistance 100, a body 50 units
			// away is pulled as if it were 100 away, so the divisor is 10000, not 2500.
			float magnitudeForce= constG * body.mass * myMass / (Mathf.Pow(Mathf.Max(apply.magnitude, minDistance), 2)) * gForceMultiplier;	
			
			// Multiplying by gravityScale means a body with zero gravityScale gets no pull.
			Vector2 finalForce	= apply.normalized * magnitudeForce * body.gravityScale;
			
			body.AddForce(finalForce);
		}
	}
	#endregion
}
