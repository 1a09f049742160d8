/*
 * Turns a touch on this GUITexture into forward drive. A touch that begins on it sets a motor with
 * speed 2000 and torque 3000 on whichever hinge joints are assigned. Ending or cancelling a touch
 * switches those motors off again.
 */
using UnityEngine;

public class TouchbuttonTrhottle : MonoBehaviour 
{

	//Util para liberar o motor do esteira...
	public HingeJoint2D jointTrackerFront;
	public HingeJoint2D jointTrackerBack;
	
	private JointMotor2D motor;
	
	/// <summary>
	/// Finger that started the press, or -1 when there is none; matching it keeps the release
	/// working after the finger slides off the texture.
	/// </summary>
	private int fingerId = -1;
	
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.touchCount > 0)
		{
			for (int i = 0;  i < Input.touchCount; i++) 
			{
				// A touch that ends over the texture also turns the motors off, even if it is not
				// the tracked finger.
				if(GetComponent<GUITexture>().HitTest((Vector3)Input.GetTouch(i).position) || Input.GetTouch(i).fingerId == fingerId)
				{
					if(Input.GetTouch(i).phase == TouchPhase.Began)
					{	
						fingerId = Input.GetTouch(i).fingerId;
						motor = new JointMotor2D();
						motor.maxMotorTorque = 3000f;		
						motor.motorSpeed = 2000f;
						if(null != jointTrackerFront)
						{
							jointTrackerFront.motor = motor;
							jointTrackerFront.useMotor = true;
						}
						if(null != jointTrackerBack)
						{
							jointTrackerBack.motor = motor;
							jointTrackerBack.useMotor = true;
						}
					}
					if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
					{
						fingerId = -1;
						if(null != jointTrackerFront)
						{
							jointTrackerFront.useMotor = false;
						}
						if(null != jointTrackerBack)
						{
							jointTrackerBack.useMotor = false;
						}
						
					}
				}
			}
		}
	}
}
