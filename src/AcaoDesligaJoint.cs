/*
 * Opens a hinge-jointed gate while one chosen object is inside this trigger. Entering zooms the
 * main camera through its CameraEffect. Staying keeps the joint's angle limits off every physics
 * step. Leaving turns the limits back on and restores the camera.
 */
using UnityEngine;

public class AcaoDesligaJoint : MonoBehaviour {
	
	public GameObject whoActivate;
	
	public HingeJoint2D gateMotor;
	
	void Start () {
	
	}
	
	
	void Update () {
	
	}
	
	void OnTriggerEnter2D (Collider2D collider) {
		
		if (collider.gameObject == whoActivate) {
			//Zooma a Camera
			CameraEffect camEffects = Camera.main.GetComponent<CameraEffect>();
			
			if(camEffects != null) {
				// Skipped when the main camera has no CameraEffect, so the gate still works
				// without it.
				camEffects.FixedFieldOfView(80, 0.3f);
			}
			
		}
		
	}
	

	void OnTriggerStay2D (Collider2D collider) {
		
		if (collider.gameObject == whoActivate) {
			
			OpenGate ();
		}
		
	}
	
	void OnTriggerExit2D (Collider2D collider) {
		
		if (collider.gameObject == whoActivate) {
			
			CloseGate ();
			
			CameraEffect camEffects = Camera.main.GetComponent<CameraEffect>();
			
			if(camEffects != null) {
				camEffects.SetNormalBehavior();
			}
						
		}
		
	}
	
	private void OpenGate() {
		
		gateMotor.useLimits = false;
	}
	
	private void CloseGate() {
		
		gateMotor.useLimits = true;
	}
		
}
