/*
 * Trigger area that breaks objects entering it. If an enabled breakableSelected is set, only that
 * object is flagged to break and the area then disables itself. Otherwise each entering object's
 * Breaking component is started.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakerArea : MonoBehaviour {
	private HashSet<GameObject> processed=new HashSet<GameObject>();
	public bool  usingBreakingTime;
	public float breakingTime;
	public BreakableBase  breakableSelected;

	void Start () { }

	void OnTriggerEnter2D(Collider2D other) {
		InArea (other.gameObject);
	}
	void OnTriggerStay2D(Collider2D other) {
		InArea (other.gameObject);
	}
	private void InArea(GameObject go){
		if (enabled && !processed.Contains (go)) {
			// Each object is handled once, so staying inside the trigger does not restart its
			// breaking.
			processed.Add (go);
			if (breakableSelected !=null && breakableSelected.enabled) {
				if(breakableSelected.gameObject==go){
					breakableSelected.breakNow=true;
					enabled=false;
				}
			}else{
				Breaking breakableComponent = go.GetComponent<Breaking> ();
				if (breakableComponent != null) {
					if (usingBreakingTime) {
						breakableComponent.StartBreaking (breakingTime);
					} else {
						breakableComponent.StartBreaking ();
					}
				}
			}
		}
	}
}
