using UnityEngine;

/// <summary>
/// Does nothing when baseCamera is left unassigned.
/// </summary>
public class CalcZoomOffsetForCameraAspect : MonoBehaviour {

	public Camera baseCamera = null;
	
	private void Awake () {
		//Always put your CalcZoomOffsetForCameraAspect on the root of hierarchy, so
		//this script will be called before your CameraZoom MonoBehaviour.
		//This way the camera zoom will be configured properly in the first frame
		
		if(null != baseCamera) {
			TelleVia.GameConfig.Camera.DefineCustomZoomOffsetBasedOnCameraAspect(baseCamera);
		}
	}
}
