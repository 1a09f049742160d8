using UnityEngine;

/// <summary>
/// Hides this object's renderer at start while keeping the object active.
/// </summary>
public class DisableRenderer : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if(null != base.gameObject.GetComponent<Renderer>())
            base.gameObject.GetComponent<Renderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
