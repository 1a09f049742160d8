/*
 * Copies body2D's speed and angular velocity into public fields every frame.
 */
using UnityEngine;


public class ShowVelocityOnEditor : MonoBehaviourPhysic2D
{
    public float linear;

    public float angular;


	void Update ()
	{
		linear = body2D.velocity.magnitude;
	    angular = body2D.angularVelocity;
	}

    
}
