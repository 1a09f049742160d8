/*
 * Toggles a 2D hinge door by switching its motor on to open and off to close when this object is
 * touched or simulateTouch is ticked, ignoring toggles that come within minIntervalInoperate
 * seconds of the last one; opened starts from the joint's motor flag.
 */
using UnityEngine;

public class Tampa_P1_Touch : OnTouchDoSomething {

	public bool opened;
	public HingeJoint2D doorJoint;
	public bool simulateTouch;
	public float lastTouchTime;
	public float minIntervalInoperate = 0.4f;

	void Start () {
		base.Start();
		
		if(null == doorJoint) {
			throw new UnityException("Na [ Tampa_P1_Touch ] falta referenciar o [doorJoint]");
		}
		
		opened = doorJoint.useMotor;
	}
	
	protected override void Update () {
		base.Update();
		
		if(simulateTouch) {
			simulateTouch = false;
			OnTouch();
		}
	}
	
	protected override void OnTouchMe(RaycastHit hitInfo) {
		OnTouch();
	}
	
	private void OnTouch() {
		// Uses the real-time clock; with 0.4, a touch at 10.3 s after one at 10.0 s is ignored.
		if(Time.realtimeSinceStartup - lastTouchTime > minIntervalInoperate) {
			lastTouchTime = Time.realtimeSinceStartup;
			
			if(opened) {
				Close();
			} else {
				Open();
			}
			
			opened = !opened;
		}
	}
	
	protected void Close() {
		doorJoint.useMotor = false;
	}
	
	protected void Open() {
		doorJoint.useMotor = true;
	}
	
}
