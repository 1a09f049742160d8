/*
 * When executeNow is ticked, applies one force along the normalized direction plus a torque to the
 * body in who. The flag is cleared before the impulse, so it fires only once per tick.
 */
using System;
using UnityEngine;

public class ImpulseTest : MonoBehaviour {

    public Rigidbody2D who;
    public float applyForce;
    public float applyTorque;
    public bool executeNow;



    public Vector2 direction = new Vector2();

    
	void Impulse () {

        direction.Normalize();
        who.AddForce(direction * applyForce);
        who.AddTorque(applyTorque);

    }
	
	// Update is called once per frame
	void Update () {
	
        if(executeNow)
        {
            executeNow = false;
            Impulse();
        }

    }

    

}
