/*
 * Supplies touch readers: getTouchPositionGetter always returns a new Android reader, which takes
 * the frame's touches from UniqueTouchProvider and fills caller-owned dictionaries or lists,
 * cleared first, keyed by finger id or in arrival order, optionally filtered by phase. The PC
 * reader emulates one touch from the left mouse button for single positions and TouchInfo lists,
 * and leaves the other collections empty. The Android TouchInfo list overload reuses a fixed pool
 * of objects, so returned entries are overwritten on its next call.
 */
using System.Collections.Generic;
using UnityEngine;
using EVRERA.Touching;

public static class TouchFunctions {
	
	public static ITouchPositionGetter getTouchPositionGetter(){
		
		return new TouchPositionGetter_Android();
	}
	
	
	public class TouchPositionGetter_Android : ITouchPositionGetter {
		
		/// <summary>
		/// Pool entries are picked by a touch's index in the frame's array, so the pool must hold
		/// at least as many entries as there are touches in one frame.
		/// </summary>
		private const int TOUCHINFO_RECICLED_QUANTITY = 20;
		private List<TouchInfo> recicledTouchInfoList = new List<TouchInfo>(TOUCHINFO_RECICLED_QUANTITY);
		
		
		
		public TouchPositionGetter_Android() {
			
			Initialize();
		}
		
		private void Initialize() {
			for(int i=0; i< TOUCHINFO_RECICLED_QUANTITY; i++) {
				recicledTouchInfoList.Add(new TouchInfo());
			}
		}
		
		public bool GetTouchPosition(ref Vector2 touchPosition) {
			return GetTouchPosition(ref touchPosition,0);
		}
		
		public bool GetTouchPosition(ref Vector2 touchPosition, int touchIndex) {
			// Reads Input directly rather than UniqueTouchProvider, so touches are seen even
			// during its initial discard frames.
			if(touchIndex < Input.touchCount) {
				touchPosition = Input.GetTouch(touchIndex).position;
				return true;
			}
			return false;
		}
		
		public void getAllTouchesByFingerID(ref Dictionary<int, Touch> allTouches) {
			
			allTouches.Clear();
			
			Touch[] incomingTouches = UniqueTouchProvider.touches;
			
			foreach(Touch t in incomingTouches) {
				// Assigning by key keeps the last touch when two share a finger id.
				allTouches[t.fingerId] = t;
			}
			
		}
		
		
		public void getAllTouchesByFingerID(ref Dictionary<int, Touch> allTouches, TouchPhase phase) {
			
			allTouches.Clear();
			
			Touch[] incomingTouches = UniqueTouchProvider.touches;
			
			foreach(Touch t in incomingTouches) {
				if(t.phase == phase) {
					allTouches[t.fingerId] = t;
				}
			}
			
		}
		
		public void getAllTouchesByFingerID(ref SortedDictionary<int, Touch> allTouches, HashSet<TouchPhase> phaseFiltering) {
			
			allTouches.Clear();
			
			Touch[] incomingTouches = UniqueTouchProvider.touches;
			
			foreach(Touch t in incomingTouches) {
				// An empty phase set accepts every phase; the same rule holds in the overloads
				// below.
				if(phaseFiltering.Count == 0 || phaseFiltering.Contains(t.phase)) {
					allTouches[t.fingerId] = t;
				}
			}
			
		}
		
		public void getAllTouches(ref List<Touch> allTouches, HashSet<TouchPhase> phaseFiltering) {
			
			allTouches.Clear();
			
			Touch[] incomingTouches = UniqueTouchProvider.touches;
			
			foreach(Touch t in incomingTouches) {
				if(phaseFiltering.Count == 0 || phaseFiltering.Contains(t.phase)) {
					allTouches.Add(t);				
				}
			}
			
		}
		
		public void getAllTouches(ref List<TouchInfo> allTouches, HashSet<TouchPhase> phaseFiltering) {
			
			allTouches.Clear();
			
			Touch[] incomingTouches = UniqueTouchProvider.touches;
			
			
			for(int i=0, count= incomingTouches.Length; i<count; i++) {
				Touch t = incomingTouches[i];
				if(phaseFiltering.Count == 0 || phaseFiltering.Contains(t.phase)) {
					// The pool is indexed by i, not by how many were added, so a filtered-out
					// touch still uses its slot; returned objects are shared and refilled on the
					// next call.
					TouchInfo touchInfoReciclable = recicledTouchInfoList[i];
					touchInfoReciclable.Recycle(ref t); 
					allTouches.Add(touchInfoReciclable);				
				}
			}
		}
		
		
	}
	
	public class TouchPositionGetter_PC : ITouchPositionGetter {
		public TouchPositionGetter_PC() {
		}
		public bool GetTouchPosition(ref Vector2 touchPosition) {
			if(Input.GetMouseButton(0)){
				touchPosition.x = Input.mousePosition.x;
				touchPosition.y = Input.mousePosition.y;
				return true;
			}
			
			return false;

		}
		public bool GetTouchPosition(ref Vector2 touchPosition, int touchIndex) {
			if(touchIndex == 0){
				return GetTouchPosition(ref touchPosition);
			}
			
			return false;

		
		}
		
		/// <summary>
		/// No mouse emulation in these collection overloads: they only clear the target.
		/// </summary>
		public void getAllTouchesByFingerID(ref Dictionary<int, Touch> allTouches) {
			allTouches.Clear();
		}
		
		
		public void getAllTouchesByFingerID(ref Dictionary<int, Touch> allTouches, TouchPhase phase) {
			allTouches.Clear();
		}
		
		public void getAllTouchesByFingerID(ref SortedDictionary<int, Touch> allTouches, HashSet<TouchPhase> phaseFiltering) { 
			
			allTouches.Clear();
			
		}
		
		public void getAllTouches(ref List<Touch> allTouches, HashSet<TouchPhase> phaseFiltering) { 
			
			allTouches.Clear();
			
		}
		
		
		public void getAllTouches(ref List<TouchInfo> allTouches, HashSet<TouchPhase> phaseFiltering) {
			allTouches.Clear();
			
			TouchInfo touch = null;
			// Checked in this order so a press frame reports Began and a release frame Ended; a
			// held button between them reports Moved, even without movement.
			if(Input.GetMouseButtonDown(0)) {
				touch = new TouchInfo();
				touch.phase = TouchPhase.Began;
			} else if(Input.GetMouseButtonUp(0)) {
				touch = new TouchInfo();
				touch.phase = TouchPhase.Ended;
			} else if(Input.GetMouseButton(0)) {
				touch = new TouchInfo();
				touch.phase = TouchPhase.Moved;
			}
			
			if(null != touch) {
				if(phaseFiltering.Count == 0 || phaseFiltering.Contains(touch.phase)) {
					touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y); 
					// A new TouchInfo is made each call, and the mouse always reports finger id 1.
					touch.fingerID = 1;
					allTouches.Add(touch);
				}	
			}
					
		}
	}
}
