using UnityEngine;
using System.Collections.Generic;
public class RotationEvent : MonoBehaviour {

    public float angleInitial = 0f;

    public float angleDiff = 0f;

    public float afterDegrees = 90;

    public List<ActionGeneric> actions = new List<ActionGeneric>();

    void Awake() {
        
    }

	/// <summary>
	/// The reference angle is taken again on each enable; with no actions the component turns
	/// itself off.
	/// </summary>
	void OnEnable () {
        angleInitial = this.gameObject.transform.localEulerAngles.z;
        if (actions.Count == 0)
            this.enabled = false;

	}
	
	void Update () {
	    // This is a plain difference of Euler Z values in the 0 to 360 range, so crossing 0 can
	    // make the difference jump close to 360.
	    angleDiff = Mathf.Abs( this.gameObject.transform.localEulerAngles.z - angleInitial);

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
