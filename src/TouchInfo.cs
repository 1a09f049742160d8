/*
 * Mutable touch record passed to touchables; Recycle refills it from a Unity Touch, clearing the
 * hit and resetting to player 1.
 */
using UnityEngine;

public class TouchInfo {
	
	public int fingerID;
	public TouchPhase phase {get;set;}
	public Vector2 position {get; set;}
	public RaycastHit? raycastHit = null;
	
	public PlayerNumber playerNumber = PlayerNumber.Player1;
	
	public void Recycle(ref Touch t) {
		
		this.phase = t.phase ;
		this.position = t.position;
		this.fingerID = t.fingerId;
		this.playerNumber = PlayerNumber.Player1;
		
		raycastHit = null;
		
	}
		
		
}
