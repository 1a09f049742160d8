/*
 * Immediate-mode overlay with Back and Try buttons: Back quits the application and Try loads the
 * LevelTryAgain scene. Labels compare the positions and speeds of two rigidbodies.
 */
using UnityEngine;


public class OnGui_Screen : MonoBehaviour {

	public HingeJoint2D jointTracker;
	private JointMotor2D motor; 
	public Camera _cam;
	public Rigidbody2D body;
	public Rigidbody2D body2;

	public ParticleEmitter _particle;
	public CameraEffect _camEffect;

	public string LevelTryAgain;
	void OnGUI() {
		if (GUI.Button(new Rect((Screen.width / 2) -30 , Screen.height* 0.05f,50,50), "Back")) {
			Application.Quit();
		} 
		if (GUI.Button(new Rect((Screen.width / 2) + 30 , Screen.height* 0.05f,50,50), "Try")) {
			Application.LoadLevel(LevelTryAgain);
		} 
		if (null !=body)
		{
			// Shows OK while body2 is no more than 20 units behind body on x.
			if(body2.transform.position.x >= body.transform.position.x - 20.0f)
			{
				GUI.Label(new Rect(350, Screen.height* 0.05f,50,50), "OK");
			}

			GUI.Label(new Rect(370, Screen.height* 0.05f,50,50), _cam.fieldOfView.ToString("N0"));
			// Speed is the velocity magnitude times 2.237, shown with no decimals by the N0
			// format.
			GUI.Label(new Rect(400, Screen.height* 0.05f,50,50), (body.velocity.magnitude * 2.237).ToString("N0"));
			GUI.Label(new Rect(425, Screen.height* 0.05f,50,50), (body2.velocity.magnitude * 2.237).ToString("N0"));

			GUI.Label(new Rect(475, Screen.height* 0.05f,50,50), body.transform.localPosition.x.ToString("N0"));
			GUI.Label(new Rect(525, Screen.height* 0.05f,50,50), body2.transform.localPosition.x.ToString("N0"));
		}
	}
}
