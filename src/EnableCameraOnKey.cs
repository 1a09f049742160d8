/*
 * Lets a key toggle one camera, optionally disabling every other camera found once at Awake except
 * those listed in ignoreThisCamera.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Liga uma camera caso aperte a tecla, desligando as demais
/// </summary>
public class EnableCameraOnKey : MonoBehaviour {

	public Camera camera;
	public KeyCode key = KeyCode.Alpha1;
	public List<Camera> ignoreThisCamera = new List<Camera>();
	public bool     disableOthers = true;

	Camera[] allCameras;
	
	void Awake() {
		allCameras = GameObject.FindObjectsOfType<Camera>();
		if(this.camera == null) {
			this.camera = this.gameObject.GetComponent<Camera>();
		}
		DisableAllCameras();
	}
	
	private void DisableAllCameras() {

		if(this.disableOthers) {
			foreach(Camera cam in allCameras) {
				if(! this.ignoreThisCamera.Contains(cam)) {
					cam.enabled = false;
				}
			}
		}
	}
	
	void Update() {
		if(Input.GetKeyDown(this.key) && camera != null) {
			DisableAllCameras();
			// Unless this camera is in ignoreThisCamera, DisableAllCameras has just switched it
			// off, so the toggle always turns it on. It only toggles off when it is ignored or
			// disableOthers is false.
			camera.enabled = ! camera.enabled;
		}
	}
}
