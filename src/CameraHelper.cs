/*
 * Camera behaviour that steers its body toward chaseObject with a velocity proportional to the
 * remaining offset, and eases the field of view toward a fixed value at LerpFactor's rate. Start
 * takes the initial target from cameraController, and SetTarget replaces it later.
 */
using UnityEngine;
using AlnoRo;
using AlnoRo.Camera;
using AlnoRo.Camera.Functions;

public class CameraHelper : CameraBehaviorBase {
	public CameraController cameraController;
    [HideInInspector]
	public GameObject chaseObject;
	public int fieldOfView=50;
	public float maxTargetVelocity=50;
    [HideInInspector]
	public float positionVelocityReaction=1;

	public float LerpFactor{
		get{
			return lerp;
		}
		set{
			lerp=value;
		}
	}
	public override void SetTarget (GameObject target)
	{
		chaseObject = target;
	}
	public override void SignEvents ()
	{
	}
	protected override void Start ()
	{
		base.Start ();
		if (null == cameraController) {
			throw new UnityException ("O [CameraHelper] precisa de um [cameraController]");
		}
		chaseObject = cameraController.chaseObject;
	}

	private float currentVelocity;
	private float lerp;
	// Update is called once per frame
	void Update () {
		UpdateChasingPosition ();
		UpdateZoom ();
	}
	private void SetPositioOnTarget ()
	{
		Vector3 chasePositionAccordingWithTarget = chaseObject.transform.position;
		Vector3 newCameraPosition = transform.position;
		newCameraPosition.x = chasePositionAccordingWithTarget.x;
		newCameraPosition.y = chasePositionAccordingWithTarget.y;
		transform.position = newCameraPosition;
	}
	private void UpdateChasingPosition() {
		Vector2 currentDistance = new Vector2 (
			gameObject.transform.position.x - chaseObject.transform.position.x, 
			gameObject.transform.position.y - chaseObject.transform.position.y);
		// Velocity is the negated offset times positionVelocityReaction: 4 units right of the
		// target at reaction 1 gives vx = -4, so the gap shrinks smoothly.
		float neededVelocity_X = -currentDistance.x;
		float neededVelocity_Y = -currentDistance.y;
		body2D.velocity = new Vector2 (
			neededVelocity_X * positionVelocityReaction,
			neededVelocity_Y * positionVelocityReaction);
	}
	private void UpdateZoom() {
		// lerp starts at 0, so the zoom does not move until LerpFactor is set.
		_camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, fieldOfView, lerp * Time.deltaTime);
	}
}
