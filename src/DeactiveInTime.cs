/*
 * Deactivates its GameObject interval seconds after being enabled, counting real time in Update
 * (Absolut) or physics steps in FixedUpdate (Physics); OnEnable restarts both clocks for reuse.
 */
using UnityEngine;

public class DeactiveInTime : MonoBehaviour {

    public enum TimingMode {Absolut, Physics};
    public TimingMode timingMode = TimingMode.Absolut;

    public float interval = 1;

    private float enableTime;

    public float timing = 0;

    void OnEnable(){
        this.enableTime = Time.realtimeSinceStartup;
        this.timing = 0;
    }

	// Update is called once per frame
	void Update () {
        if(this.timingMode == TimingMode.Absolut){
            timing = Time.realtimeSinceStartup - this.enableTime;
            if (timing >= this.interval)
            {
                gameObject.SetActive(false);
            }
        }
	
	}

    void FixedUpdate(){
        if(this.timingMode == TimingMode.Physics){
            // Each FixedUpdate adds one fixed step, so this clock follows game time, not real
            // time.
            this.timing = this.timing + Time.fixedDeltaTime;
            if (timing >= this.interval)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
