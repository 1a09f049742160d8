using System;
using UnityEngine;

public class ApplyRandomForce2DAction : ActionGeneric
{
	
	public Rigidbody2D body;
	
	/// <summary>
	/// Random.Range for floats includes both ends; if min is greater than max the range is
	/// reversed.
	/// </summary>
	public float torqueMin;
	public float torqueMax;
	
	/// <summary>
	/// The force applied.
	/// </summary>
	public Vector2 force = new Vector2(0,0);
	
	public Vector2 randomForceMin = new Vector2(0,0);
	public Vector2 randomForceMax = new Vector2(0,0);
	
	/// <summary>
	/// Reused across calls so no new vector is made each time.
	/// </summary>
	private Vector2 randomForce = new Vector2();
	

	public override void Execute ()
	{
		if (null != body) {
			
			//aplica a força
			body.AddForce (force);
			
			float aleatorioTorque = UnityEngine.Random.Range(torqueMin, torqueMax);
		
			//aplica um pouco de torque (alguma rotação angular)
			body.AddTorque (aleatorioTorque);	
			
			//essa força randomica cria diferenciação entre os movimentos
			randomForce.Set (UnityEngine.Random.Range (randomForceMin.x, randomForceMax.x),
				UnityEngine.Random.Range (randomForceMin.y, randomForceMax.y));
			
			body.AddForce (randomForce);
		}
	}
	
}
