/*
 * Runs its action list once when this object is farther from other than distance, or closer,
 * depending on mode. It disables itself on firing, so enabling it again re-arms the check.
 */
using AlnoRo.Actions;
using UnityEngine;

public class ExecuteOnDistance : ActionsExecutioner
{

	public GameObject other;

	public float distance = 1f;

	public CheckDistanceMode mode = CheckDistanceMode.MaisDistanteQue;

	public enum CheckDistanceMode {
		MaisDistanteQue,
		MaisProximoQue
	}

	void OnEnable() {

		// Fails on enable without other, since Update reads its position every frame.
		if (other == null) {
			throw new UnityException("[" + this.gameObject.name + "] componente [ExecuteOnDistance] precisa do [other]");
		}


	}

	void Update ()
	{
		switch(mode)
		{

		case CheckDistanceMode.MaisDistanteQue:
			Vector3 distanceVector = (this.gameObject.transform.position - other.transform.position);
			float magnitude = distanceVector.magnitude;

			// The comparisons are strict: with distance 1, a gap of exactly 1 fires in neither
			// mode.
			if(magnitude > distance) {
				// Disabled before the actions run, so a condition that still holds does not fire
				// again next frame.
				this.enabled = false;
				ExecuteActions();
			}
			break;
		case CheckDistanceMode.MaisProximoQue:
			Vector3 distanceVector2 = (this.gameObject.transform.position - other.transform.position);
			float magnitude2 = distanceVector2.magnitude;

			if(magnitude2 < distance) {
				this.enabled = false;
				ExecuteActions();
			}
			break;
		}



	}
}
