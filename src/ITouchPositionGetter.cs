/*
 * Declares a source of touch input: single positions by index, returned through ref with a bool
 * telling whether one existed, and bulk fills of dictionaries keyed by finger id or of lists,
 * optionally limited to given phases.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ITouchPositionGetter {
	bool GetTouchPosition(ref Vector2 touchPosition);
	bool GetTouchPosition(ref Vector2 touchPosition, int touchIndex);
	
	void getAllTouchesByFingerID(ref Dictionary<int, Touch> allTouches);
	void getAllTouchesByFingerID(ref Dictionary<int, Touch> allTouches, TouchPhase phase);
	
	void getAllTouchesByFingerID(ref SortedDictionary<int, Touch> allTouches, HashSet<TouchPhase> phaseFiltering);
	void getAllTouches(ref List<Touch> allTouches, HashSet<TouchPhase> phaseFiltering);
	void getAllTouches(ref List<TouchInfo> allTouches, HashSet<TouchPhase> phaseFiltering);
	
}
