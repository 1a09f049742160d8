using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An empty marker component. It does nothing at runtime.
/// </summary>
public class MainPartAttribute : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
