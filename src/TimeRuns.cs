/*
 * Restores normal game speed at Start by setting the time scale to 1.
 */
using UnityEngine;

public class TimeRuns : MonoBehaviour
{
	void Start ()
	{
		Time.timeScale = 1f;
	}
	
	void Update ()
	{
	}
}
