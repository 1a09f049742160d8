/*
 * Pilot controls for a test vehicle. The ahead and reverse gears spin the Rigidbody2D with
 * opposite torques. Brake fires a thrust of rocketForce along rocketDirection in world space.
 */
using UnityEngine;

public class PilotNaveTeste : Pilot {
    public Rigidbody2D bodyMove;

    private int rotateDirection = 0;
    public float rotateTorque = 1000;
    public float rocketForce = 1000;
    public Vector3 rocketDirection = new Vector3(0, 1, 0);

    public override void GearOnAhead ()
	{
        // Negative torque turns the body clockwise in Unity 2D, and the positive torque in reverse
        // turns it counterclockwise.
        rotateDirection = -1;
        bodyMove.AddTorque(rotateTorque * rotateDirection);
    }

    public override void GearOnReverse()
    {
        rotateDirection = 1;
        bodyMove.AddTorque(rotateTorque * rotateDirection);
    }
    public override void GearFree()
    {
        bodyMove.AddForce(new Vector2(0, 0));
    }
    public override void Accelerate(float factor)
	{
    }

    public override void Brake()
    {
        // TransformDirection rotates the local (0,1,0) by the body's rotation, so the thrust
        // follows the vehicle's current orientation.
        Vector2 rDirWorld = bodyMove.gameObject.transform.TransformDirection(rocketDirection);
        bodyMove.AddForce(rDirWorld * rocketForce);
    }

}
