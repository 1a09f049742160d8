/*
 * Sets the body's kinematic flag a delay after execution. Awake disables the component, Execute
 * stamps the time and enables it, and Update waits before applying.
 */
using UnityEngine;


public class ChangeBodyAction : ActionGeneric
{
	
	public Rigidbody2D affectedBody;
	
	public float delay;
	
	public bool setKinematic;

	private float executeTime;
	
	void Awake() {
		this.enabled = false;
	}
	
	public override void Execute ()
	{
		executeTime = Time.realtimeSinceStartup;
		this.enabled = true;
	}
	
	void Update ()
	{
		// Real time ignores timeScale; with delay 0 the change happens on the next frame.
		if (Time.realtimeSinceStartup - this.executeTime > delay) {
			ExecuteFinally();
			this.enabled = false;
		}
	}
	
	public void ExecuteFinally()
	{
				
		if (null != affectedBody) {
			affectedBody.isKinematic = setKinematic;
		}
		
	}
	
}
