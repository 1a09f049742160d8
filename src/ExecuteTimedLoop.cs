/*
 * Component with an empty Start and Update; it does nothing at runtime.
 */
using UnityEngine;

public class ExecuteTimedLoop : MonoBehaviour
{

	void Start ()
	{

	}
	
	void Update ()
	{

	}
}
