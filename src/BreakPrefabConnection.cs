using UnityEngine;

/// <summary>
/// Removes itself on the first Update, so it has effect only for one frame.
/// </summary>
public class BreakPrefabConnection : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        this.enabled = false;
        Destroy(this);
	}
}
