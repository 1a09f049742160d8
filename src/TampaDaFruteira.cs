/*
 * Locks or frees a hinge joint depending on whether one chosen object is inside this trigger.
 * While it stays inside, the joint limits are on. When it leaves, the limits are off and the hinge
 * turns freely.
 */
using UnityEngine;

public class TampaDaFruteira : MonoBehaviour {
    public GameObject whoActivate;
    public HingeJoint2D gateMotor;

	void Start () {

    }
	
	void Update () {
	
	}

    /// <summary>
    /// Stay fires on each physics step while the object is inside, so the limits keep being
    /// reapplied.
    /// </summary>
    void OnTriggerStay2D (Collider2D collider){
        if (collider.gameObject == whoActivate) {
            CloseGate();
        }
    }

    void OnTriggerExit2D (Collider2D collider){
        if (collider.gameObject == whoActivate) {
            OpenGate();
        }
    }

    void OpenGate () {
        gateMotor.useLimits = false;
    }

    void CloseGate () {
        gateMotor.useLimits = true;
    }
}
