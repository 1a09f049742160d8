using UnityEngine;

/// <summary>
/// Empty component that does nothing.
/// </summary>
public class Breaker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
