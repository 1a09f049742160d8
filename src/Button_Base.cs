using UnityEngine;

/// <summary>
/// Base for buttons that react to a released touch.
/// </summary>
public abstract class Button_Base : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public abstract void OnTouchUp();
	
}
