/*
 * Each frame, works out a torque that opposes the body's spin and grows with angular speed up to
 * maxTorque at diffMaxVelocity. It applies that torque only while apply is set.
 */
using System;
using UnityEngine;

public class TorqueToVelocity2D : MonoBehaviourPhysic2D
{

    public float targetAngularVelocity;

    public float maxTorque = 100f;

    public float diffMaxVelocity = 1000f;

    public float angularVelocitySign;
    public float angularVelocityABS;
    public float diff;
    public float diffFactor;


    [Range(-1400, 1400)]
    public float torqueApplied;

    public bool apply;

    void Update ()
	{
	    angularVelocitySign = Mathf.Sign(body2D.angularVelocity);

        angularVelocityABS = Mathf.Abs(body2D.angularVelocity);

        diff = diffMaxVelocity - angularVelocityABS;

        // With the defaults, a spin of 500 gives a factor of 0.5, so the torque is -50; any speed
        // above 1000 stays clamped at -100.
        diffFactor = Mathf.InverseLerp(0f, diffMaxVelocity, angularVelocityABS);

        torqueApplied = Mathf.Lerp(0, maxTorque, diffFactor) * angularVelocitySign * -1;



        if (apply)
        {
            body2D.AddTorque(torqueApplied);
        }

        
        
	}
}
