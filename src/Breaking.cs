/*
 * Runs a delayed break sequence. StartBreaking toggles the listed behaviours and objects at once,
 * records the real-time start and enables this component. Update then waits waitFor seconds of
 * unscaled time before setting breakNow on every listed breakable and disabling itself again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Breaking : MonoBehaviour
{
	public List<MonoBehaviour> enableBehaviors=new List<MonoBehaviour>();
	public List<MonoBehaviour> disableBehaviors=new List<MonoBehaviour>();
	public List<GameObject> enableObjects=new List<GameObject>();
	public List<GameObject> disableObjects=new List<GameObject>();
	public float waitFor=1f;
	private float breaking_startTime;
	public List<BreakableBase> breakableList=new List<BreakableBase>();


	void Start ()
	{
		// Starts disabled so Update only polls after StartBreaking.
		enabled = false;
	}

	public void StartBreaking(float pWaitFor){
		waitFor = pWaitFor;
		StartBreaking ();
	}

	public void StartBreaking(){
		foreach (MonoBehaviour e in enableBehaviors) {
			e.enabled = true;
		}
		foreach (MonoBehaviour e in disableBehaviors) {
			e.enabled = false;
		}
		foreach (GameObject go in enableObjects) {
			go.SetActive (true);
		}
		foreach (GameObject go in disableObjects) {
			go.SetActive (false);
		}

		breaking_startTime = Time.realtimeSinceStartup;
		enabled = true;
	}
	void Update(){
		// A start time of 0 marks the idle state.
		if (breaking_startTime > 0f && Time.realtimeSinceStartup - breaking_startTime > waitFor) {
			foreach (BreakableBase breakable in breakableList) {
				breakable.breakNow = true;
			}
			breaking_startTime = 0f;
			enabled = false;
		}
	}
}
