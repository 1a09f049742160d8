/*
 * Touchable that forwards a touch to TouchingFiltered only when its phase equals the single phase
 * chosen.
 */
using UnityEngine;

public abstract class TouchablePhaseFiltered : TouchableObject {

	public TouchPhase phaseFiltered;
	
	public abstract void TouchingFiltered(TouchInfo touch);
	
	public override void Touching(TouchInfo touch) {
		
		
		if(touch.phase == phaseFiltered) {
			TouchingFiltered(touch);
		}
		
	}
}
