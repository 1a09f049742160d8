/*
 * Sends a back-door open or close request through the touching player's pilot. It only does so
 * after a debounce interval, and only when that pilot is conscious and sitting in this chassi's
 * vehicle.
 */
using UnityEngine;

public class BackDoorButton : TouchableObject {
	
	public Door door;
	public Chassi chassi;
	
	public bool isOpen = false;
	
	public float lastTouchTime = 0.0f;
	public float minIntervalInoperate = 0.4f;
	
	// Use this for initialization
	void Start () {
		
		if(null == this.door)
		{
			throw new UnityException("Falta a PORTA [DOOR] no [DoorButton]");
		}
		
		if(null == this.chassi )
		{
			throw new UnityException("Precisa atribuir o [CHASSI] no [DoorButton]");
		}
	}
	
	public override void Touching (TouchInfo touch)
	{
		if(touch.phase == TouchPhase.Began)
		{
			// Debounce example: with the default 0.4, a touch 0.3 seconds after the last accepted
			// one is ignored and does not refresh lastTouchTime.
			if(Time.realtimeSinceStartup - this.lastTouchTime > this.minIntervalInoperate)
			{
				this.lastTouchTime = Time.realtimeSinceStartup;

				PlayerDetails details = GameFlags.LevelController.GetPlayerDetails(touch.playerNumber);

				Pilot pilot = details.pilot;

				if(!pilot.IsUnconcious && (pilot.vehicle == this.chassi.vehicle))
				{

					PilotAction action ;
					
					action = this.isOpen ? PilotAction.CloseBackDoor : PilotAction.OpenBackDoor;
					
					pilot.SetAction( action );
					
					// isOpen is flipped locally and is not read back from the door.
					this.isOpen = !this.isOpen;
				}
			}
		}
	}
	
}
