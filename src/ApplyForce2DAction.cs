/*
 * Action that adds the configured force to the body once per execution, doing nothing if no body
 * is set.
 */
using UnityEngine;

public class ApplyForce2DAction : ActionGeneric
{	
	public Rigidbody2D body;
	
	/// <summary>
	/// The force applied.
	/// </summary>
	public Vector2 force = new Vector2(0,0);

	public override void Execute ()
	{
		if (null != body) {
			body.AddForce (force);
		}
	}

}
