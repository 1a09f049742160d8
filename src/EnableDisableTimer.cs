/*
 * Toggles the referenced behaviour on and off without end. It stays enabled for enabledInterval
 * seconds and disabled for disabledInterval seconds, both measured in real time.
 */
using UnityEngine;

public class EnableDisableTimer : MonoBehaviour {
    public Behaviour behaviorReference; 

    public float enabledInterval = 1;
    public float disabledInterval = 1;
    float intervalChecked;
    float lastTime;

	void Start () {
        if (behaviorReference==null)
            throw new UnityException("Falta o [behaviorReference] no [EnableDisableTimer]");

        // The first call flips the behaviour's state, so a behaviour that starts enabled begins
        // with its disabled interval.
        StartNewInterval();
	}
	
    void StartNewInterval() {
        lastTime = Time.realtimeSinceStartup;
        behaviorReference.enabled = !behaviorReference.enabled;
        // The interval is chosen after the flip, so it matches the new state.
        intervalChecked = behaviorReference.enabled ? enabledInterval : disabledInterval;
    }


	void Update () {
	    if (Time.realtimeSinceStartup-lastTime>intervalChecked){
            StartNewInterval();
	    }
	}
}
