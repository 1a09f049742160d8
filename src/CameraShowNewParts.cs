/*
 * Runs a camera through a showcase of a vehicle's new parts. ShowVehicle records the start time
 * and camera Z, resets the part cursor and enables the component. Each Update then lerps Z toward
 * the vehicle's show depth and steers the 2D body toward the vehicle's main object. After
 * waitToShow seconds it fires the one-shot effect once per part, moving to the next part every
 * timeForeachPart seconds. Past the last part, OnFinish stops the body, parks the camera, clears
 * its references, disables itself and may raise the done event. Timing uses realtimeSinceStartup,
 * so Time.timeScale does not affect it.
 */
using UnityEngine;


public class CameraShowNewParts : CameraBehaviorBase
{
	[HideInInspector]
	public bool canShotVisualEffect = true; //util quando mostrar no menu de garagem podemos desligar o efeito

	[HideInInspector]
	public bool notifyWhenDone = true;

	/// <summary>
	/// Required; Start throws when it is not assigned.
	/// </summary>
	public IEffectOneShot oneShotEffect;

	public float approachVelocityFactor = 20f;

	public float zoomTime = 1f;
	
	/// <summary>
	/// Seconds after ShowVehicle before the first part is highlighted; the zoom and the chase
	/// already run during this wait.
	/// </summary>
	public float waitToShow = 1f;

	public float timeForeachPart = 2f;

	public Vector3 Offset = new Vector3 (0f, 0f, 0f);//offset da partes para o efeito
	 
	public Vector3 relPositionOnFinish = new Vector3(0f, 2f, -10f);



	private float startTime = 0f;
	private float startPositionZ = 0f;



	protected Vehicle _vehicle;
	protected GameObject lookThisObject = null;

	protected float currentPointStartTime = 0f;
	protected int currentPartIndex = 0;
	protected bool currentPartHighlight = false;
	/// <summary>
	/// Makes the first part's timer start once waitToShow has passed, so part 0 gets the full
	/// timeForeachPart.
	/// </summary>
	private bool firstTime = true;


	public override void SetTarget (GameObject target)
	{

	}


	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		if(null == oneShotEffect)
		{
			throw new UnityEngine.UnityException("Na [CameraShowNewParts] falta o [oneShotEffect]");
		}
	}

	public override void SignEvents()
	{
		
	}

	/// <summary>
	/// Update dereferences _vehicle and lookThisObject, and only this method sets them, so it has
	/// to run before the component is enabled.
	/// </summary>
	public void ShowVehicle(Vehicle vehicle)
	{
		startTime = Time.realtimeSinceStartup;
		startPositionZ = this.gameObject.transform.position.z;

		_vehicle = vehicle;
		lookThisObject = vehicle.getMainObject();
		currentPartIndex = 0;
		currentPartHighlight = false;
		firstTime = true;
		ResetTimeCurrentPart();
		string log = "PEÇA NOVA: O veiculo tem " + _vehicle.getNewParts().Count.ToString() + " peças novas";
		Debug.Log(log);
		this.enabled = true;
	}

	private void ResetTimeCurrentPart()
	{
		currentPointStartTime = Time.realtimeSinceStartup;
	}

	private float TimeDuringCurrentPart()
	{
		return Time.realtimeSinceStartup - currentPointStartTime;
	}	
	
	private void Update ()
	{
		UpdateZoom();
		UpdateChasingPosition();
		

		// Example: with waitToShow 1, timeForeachPart 2 and three parts, parts 0, 1 and 2 are
		// highlighted at about 1 s, 3 s and 5 s, and the sequence finishes at about 7 s.
		if((Time.realtimeSinceStartup - startTime) >  waitToShow)
		{
			if(firstTime)
			{
				string log = "PEÇA NOVA: PRIMEIRA PECA";
				Debug.Log(log);
				ResetTimeCurrentPart();
				firstTime = false;
			}
			float timePart = TimeDuringCurrentPart();
			if(timePart > timeForeachPart)
			{
				currentPartIndex++;
				currentPartHighlight = false;
				string log = "PEÇA NOVA: PROXIMA..";
				Debug.Log(log);
				ResetTimeCurrentPart();
			}
			// The index is compared after it is incremented, so a vehicle with no new parts
			// finishes on the first frame after the wait.
			if(currentPartIndex < _vehicle.getNewParts().Count)
			{
				if(currentPartHighlight == false)
				{
					if(canShotVisualEffect == true)
					{
						string log = "PEÇA NOVA: EFEITO NA PEÇA " + currentPartIndex;
						Debug.Log(log);
						VehiclePart part = _vehicle.getNewParts()[currentPartIndex];
						Vector3 partPosition = part.gameObject.transform.position;
						oneShotEffect.SetPosition(new Vector3(partPosition.x + Offset.x, partPosition.y + Offset.y, partPosition.z + Offset.z));
						oneShotEffect.Shoot();
					}

					// Set even when the effect is switched off, so each part is handled only once.
					currentPartHighlight = true;
				}
			}
			else
			{
				OnFinish();
			}
		}
	}

	private void UpdateChasingPosition ()
	{
		Vector3 lookAt = lookThisObject.transform.position;
		Vector2 newDistance = new Vector2((this.gameObject.transform.position.x - lookAt.x),
		                                  (this.gameObject.transform.position.y - lookAt.y));
		float newVelX = -newDistance.x;
		float newVelY = -newDistance.y;
		// Velocity is proportional to the gap: with factor 20 and the camera 0.5 units right of
		// the target, the x velocity is -10.
		body2D.velocity = new Vector2(newVelX * approachVelocityFactor,
		                              newVelY * approachVelocityFactor);
	}




	private void UpdateZoom()
	{
		Vector3 cameraNewPosition = this.gameObject.transform.position;
		if(cameraNewPosition.z != _vehicle.cameraPositionZ_ToShowVehicle)
		{
			// Progress is clamped at 1: with start Z -10, target -20 and zoomTime 1, Z is -15 at
			// 0.5 s and -20 from 1 s on.
			float progress = Mathf.Min((Time.realtimeSinceStartup - startTime) / (zoomTime), 1f);
			cameraNewPosition.z = Mathf.Lerp(startPositionZ, _vehicle.cameraPositionZ_ToShowVehicle, progress);
			this.gameObject.transform.position = cameraNewPosition;
		}
	}

	private void OnFinish()
	{
		body2D.velocity = new Vector2(0f, 0f);
		Vector3 pos = lookThisObject.transform.position + relPositionOnFinish;
		this.transform.position = pos;

		_vehicle = null;
		lookThisObject = null;
		this.enabled = false;
		if(notifyWhenDone == true)
		{
			GameEvents.instance.Trigger_OnCameraShowNewPartsDone();
		}
	}
}
