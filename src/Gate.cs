/*
 * Frees a hinge by turning the joint's motor off while the whoOpenGate object stays inside this
 * trigger, and turns the motor back on when that object leaves.
 */
using UnityEngine;

public class Gate : MonoBehaviour 
{	
	public GameObject 		whoOpenGate;
	public HingeJoint2D 	gateMotor;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	//------------------
	private void OnTriggerStay2D(Collider2D collider)
	{
		if(collider.gameObject == whoOpenGate)
		{
			OpenGate();
		}
	}
	
	//------------------
	private void OnTriggerExit2D(Collider2D collider)
	{
		if(collider.gameObject == whoOpenGate)
		{
			CloseGate();
		}
	}
	
	//------------------
	private void OpenGate()
	{
		gateMotor.useMotor = false;
	}
	//------------------
	private void CloseGate()
	{
		gateMotor.useMotor = true;
	}

	
	
	
	
}
