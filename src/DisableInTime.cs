/*
 * Once time seconds of real time have passed since it was last enabled, disables itself, every
 * listed behaviour and every listed 2D collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableInTime : MonoBehaviour {

    public List<MonoBehaviour> disableBehaviors = new List<MonoBehaviour>();
    public List<Collider2D> disableColliders = new List<Collider2D>();
    public float time = 0.5f;
    private float enableTime;

    void OnEnable(){
        this.enableTime = Time.realtimeSinceStartup;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Real time keeps counting while the game's time scale is zero.
        if(Time.realtimeSinceStartup - this.enableTime > this.time){
            this.enabled = false;
            foreach(MonoBehaviour m in this.disableBehaviors){
                m.enabled = false;
            }
            foreach(Collider2D c in this.disableColliders){
                c.enabled = false;
            }
        }
	}
}
