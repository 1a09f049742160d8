/*
 * Switches the camera between its behaviours: each mode first disables all of them, then enables
 * or hands control to one. Start validates the references and subscribes pause and resume to the
 * GameEvents singleton, and OnDestroy unsubscribes. SetMainTarget points every behaviour at a new
 * target.
 */
using UnityEngine;
using AlnoRo;
using AlnoRo.Camera.Functions;
using AlnoRo.Camera;

public class CameraController : MonoBehaviourPhysic2D {
	// ponto de referencia para manter constante a Velocidade //
	public GameObject chaseObject;
	public Rigidbody2D chaseBody;
	// estilo de camera //
	public CameraPlaying cameraPlaying;
	public CameraPaused cameraPaused;
	public CameraBehaviorBase cameraOnFinish;
	public CameraObserver cameraObserver;
	public CameraShowNewParts cameraShowParts;
	public PlayerNumber playerNumber=PlayerNumber.Player1;
	// MonoBehaviourPattern //
	
	void Start () {
		if (null == chaseObject) {
			throw new UnityException ("O [CameraController] precisa de um [chaseObject] que faça parte de um GameObject");
		}
		// chaseBody is always re-read from chaseObject here, replacing any value set in the
		// inspector.
		chaseBody = chaseObject.GetComponent<Rigidbody2D> ();
		if (null == chaseBody) {
			throw new UnityException ("O [CameraController] precisa de um [chaseBody] que tenha um RigidBody2D");
		}
		if (cameraPlaying==null) {
			throw new UnityException ("Defina o [cameraPlaying] no componente [CameraController]");
		}
		if (cameraPaused==null) {
			throw new UnityException ("Defina o [cameraPaused] no componente [CameraController]");
		}
		cameraPaused.SignEvents();

		if (cameraOnFinish==null) {
			throw new UnityException ("Defina o [cameraOnFinish] no componente [CameraController]");
		}
		if (cameraShowParts==null) {
			throw new UnityException ("Defina o [cameraShowParts] no componente [CameraController]");
		}
		// Eventos
		GameEvents.instance.OnPause+=OnPause;
		// Resuming the game returns to the playing camera through OnPlay.
		GameEvents.instance.OnResume+=OnPlay;
	}
	
	void OnDestroy(){
		// Without unsubscribing, the singleton would keep invoking this destroyed controller.
		GameEvents.instance.OnPause-=OnPause;
		GameEvents.instance.OnResume-=OnPlay;
	}

	public void SetMainTarget(GameObject go){
		chaseObject = go;
		chaseBody = go.GetComponent<Rigidbody2D> ();
		cameraPlaying.SetTarget (go);
		cameraPaused.SetTarget (go);
		cameraObserver.SetTarget (go);
		cameraShowParts.SetTarget (go);
		cameraOnFinish.SetTarget (go);
	}

	private void DisableAll ()
	{
		cameraPlaying.enabled = false;
		cameraPaused.enabled = false;
		cameraOnFinish.enabled = false;
		cameraObserver.enabled = false;
		cameraShowParts.enabled = false;
	}

	public void OnPlay(){
		DisableAll ();
		cameraPlaying.enabled = true;
	}

	public void OnPause(){
		DisableAll ();
		// body2D's velocity is zeroed, and cameraPaused is told to pause rather than being enabled
		// here.
		body2D.velocity = new Vector2 (0, 0);
		cameraPaused.OnPause ();
	}
	public void OnFinish(){
		DisableAll ();
		cameraOnFinish.enabled = true;
	}
	public void OnHelp(){
		DisableAll ();
		// Points are loaded before SetPoint(0) selects the first of them.
		cameraObserver.LoadPointsFromScene ();
		cameraObserver.enabled = true;
		cameraObserver.SetPoint (0);
		cameraObserver.Active = true;
	}
	public void OnShowNewParts(Vehicle vehicle){
		DisableAll ();
		// The show-parts camera is driven by ShowVehicle rather than being enabled here.
		cameraShowParts.ShowVehicle (vehicle);
	}
}
