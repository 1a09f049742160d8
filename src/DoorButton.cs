/*
 * Toggles the assigned door when the base touch handling reports a raycast hit on this object,
 * ignoring touches that come closer together than minIntervalInoperate.
 */
using UnityEngine;

public class DoorButton : OnTouchDoSomething {

	public Door door;

	public float lastTouchTime = 0.0f;
	public float minIntervalInoperate = 0.4f;

	// Use this for initialization
	override protected void Start () {

		base.Start();

		if(null == this.door)
		{
			throw new UnityException("Falta a PORTA [DOOR] no [DoorButton]");
		}
	}

	// Update is called once per frame
	override protected void Update () {
		base.Update ();
	}

	override protected void OnTouchMe(RaycastHit hitInfo)
	{
		this.OnTouch();
	}

	private void OnTouch()
	{
		// Real time is used, so the debounce still works when the time scale is zero.
		if( Time.realtimeSinceStartup - this.lastTouchTime > this.minIntervalInoperate )
		{
			this.lastTouchTime = Time.realtimeSinceStartup;

			this.door.Change();
		}
	}

	protected void Close()
	{

	}

	protected void Open()
	{

	}

}
