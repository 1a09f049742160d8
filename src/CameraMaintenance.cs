/*
 * Restores a camera's viewport rect and field of view after the application resumes. Awake records
 * them, along with screen size and fullscreen state, and disables the component. Resuming enables
 * it and stamps the time, and Update restores the recorded values once refreshAfterSeconds of real
 * time have passed, then disables itself again.
 */
using UnityEngine;

public class CameraMaintenance : MonoBehaviour
{
	private float startTimeBeforePause;
	public float refreshAfterSeconds=1;
	public bool fullScreen=true;
	private Vector2 initialScreenSize=new Vector2(0,0);
	private float viewPort_X;
	private float viewPort_Y;
	private float viewPort_W;
	private float viewPort_H;
	private float fieldOfView;
	

	private void Awake ()
	{
		if (null==GetComponent<Camera> ()) {
			throw new UnityException ("A classe [CameraMaintenance] deve ser usada junto a uma [Camera]");		}
		Memorize ();
		enabled = false;
	}
	private void Memorize(){
		initialScreenSize.Set(Screen.width,Screen.height );
		fullScreen = Screen.fullScreen;
		viewPort_X=GetComponent<Camera>().rect.x;
		viewPort_Y=GetComponent<Camera>().rect.y;
		viewPort_W=GetComponent<Camera>().rect.width;
		viewPort_H=GetComponent<Camera>().rect.height;
		fieldOfView=GetComponent<Camera>().fieldOfView;
	}
	private void Restore(){
		// CAMERA
		Rect rect=new Rect(viewPort_X,viewPort_Y,viewPort_W,viewPort_H);
		GetComponent<Camera>().rect=rect;
		GetComponent<Camera>().fieldOfView=fieldOfView;
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// pauseStatus false means the application is coming back from pause.
		if (!pauseStatus) {
			string msg="OnApplicationPause(pauseStatus=true) : Manutencao da camera[" + gameObject.name + "] ativada";
			Log(msg);
			startTimeBeforePause = Time.realtimeSinceStartup;
			enabled = true;
		}else{
			string msg="OnApplicationPause(pauseStatus=false) : Manutencao da camera[" + gameObject.name + "] ";
			Log(msg);
		}
	}

	void Update(){
		// With refreshAfterSeconds 1, a resume stamped at 30.0 restores on the first frame after
		// 31.0.
		if (Time.realtimeSinceStartup - startTimeBeforePause > refreshAfterSeconds) {
			string msg="Manutencao da camera[" + gameObject.name + "] restaurando valores";
			Log(msg);
			Restore();
			startTimeBeforePause = 0;
			enabled = false;
		}
		
	}

	/// <summary>
	/// Messages are built, but this method does nothing with them.
	/// </summary>
	private void Log(string msg){
	}
}
