using UnityEngine;
using System.Collections.Generic;
public class RotationEvent : MonoBehaviour {

    public float angleInitial = 0f;

    public float angleDiff = 0f;

    public float afterDegrees = 90;

    private float lastAngle = 0f;

    private float angleTotal = 0f;

    public List<ActionGeneric> actions = new List<ActionGeneric>();

    void Awake() {
        
    }

	/// <summary>
	/// The reference angle is taken again on each enable; with no actions the component turns
	/// itself off.
	/// </summary>
	void OnEnable () {
        angleInitial = this.gameObject.transform.localEulerAngles.z;
        lastAngle = angleInitial;
        angleTotal = 0f;
        if (actions.Count == 0)
            this.enabled = false;

	}
	
	void Update () {
	    // The per-frame change of Euler Z is taken as the shortest signed step and summed, so
	    // crossing 0 does not make the difference jump close to 360.
	    float angleNow = this.gameObject.transform.localEulerAngles.z;
	    angleTotal += Mathf.DeltaAngle(lastAngle, angleNow);
	    lastAngle = angleNow;
	    angleDiff = Mathf.Abs(angleTotal);

        if (angleDiff > afterDegrees)
        {
            // Actions fire once, then the component disables itself until it is enabled again.
            foreach (ActionGeneric item in actions){
                item.Execute();
            }
            this.enabled = false;
	    }
	}
}
