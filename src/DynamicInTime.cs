/*
 * Switches the object's 2D body from kinematic to dynamic once waitSeconds of real time have
 * passed since Start. The component then disables itself, so the check stops.
 */
using UnityEngine;

public class DynamicInTime : MonoBehaviourPhysic2D {

    public float startTime = 0;
    public float waitSeconds = 1;
    	
    void Start () {
        startTime = Time.realtimeSinceStartup;
    }
	
	void Update ()  {
	    if (Time.realtimeSinceStartup - startTime>waitSeconds){
            this.enabled = false;
            if (this.body2D != null){
                body2D.isKinematic = false;
            }
	    }
	}
}
