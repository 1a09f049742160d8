/*
 * Freezes game time at Start by setting the time scale to zero.
 */
using UnityEngine;

public class StopTime : MonoBehaviour
{
	void Start ()
	{
		Time.timeScale = 0;
	}
	
	void Update ()
	{
	}

}
