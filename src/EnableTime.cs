/*
 * Deactivates its game object once `time` seconds of real time have passed since it was enabled.
 */
using UnityEngine;

public class EnableTime : MonoBehaviour {

    public float time;

    private float enableTime;

    
    
    void OnEnable() {
        enableTime = Time.realtimeSinceStartup;
    }

    void Start() {
        enableTime = Time.realtimeSinceStartup;
    }

    
	void Update () {
        if (Time.realtimeSinceStartup - enableTime > time) {
            // The object is deactivated rather than the component disabled, so reactivating the
            // object restarts the count through OnEnable.
            this.gameObject.SetActive(false);
        }

	}
}
