/*
 * Registers each touchable behaviour in a static map from its game object, added in Awake and
 * removed in OnDestroy, so a raycast hit can be turned back into its handler through Get, which
 * returns null when none is registered. Every access holds a monitor lock on the map. Subclasses
 * implement Touching and must call the base Awake and OnDestroy when overriding them.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TouchableObject : MonoBehaviour {

	public TouchableGroup group;
	
	private static Dictionary<GameObject, TouchableObject> _objList = new Dictionary<GameObject, TouchableObject>();
 
    private static void Lock() {
		System.Threading.Monitor.Enter(_objList);
	}
 
    private static void Unlock() {
		System.Threading.Monitor.Pulse(_objList);
		System.Threading.Monitor.Exit(_objList);
	}
 
    private static void Add(TouchableObject behavior) {
 
		Lock();
 
		try {
			
			// Indexer assignment means a second touchable on the same object replaces the first
			// entry.
			_objList[behavior.gameObject] = behavior;
 
		} finally { Unlock(); }
	}
 
    private static void Remove(TouchableObject behavior) {
 
		Lock();
 
		try {
			
			_objList.Remove(behavior.gameObject);
 
		} finally { Unlock(); }
	}
 
    public static TouchableObject Get(GameObject key) {

		TouchableObject value = null;

		Lock();
 
		try {
 
			_objList.TryGetValue(key, out value);
 
		} finally {	Unlock(); }
		
		return value;
	}
 
    protected virtual void Awake() {
		Add(this);
	}
 
    protected virtual void OnDestroy() {
		Remove(this);
	}
	
	public abstract void Touching(TouchInfo touch);
	
}
