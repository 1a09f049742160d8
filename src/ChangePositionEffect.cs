/*
 * Moves the object back and forth in local space between where it was when enabled and the
 * target's local position, at a constant speed. OnEnable records the start point and picks a speed
 * that covers the round trip in cicleTime seconds. Update steps toward whichever end is current,
 * reverses on arrival, and waits betweenCyclesInterval seconds each time it gets back to the
 * start.
 */
using UnityEngine;

public class ChangePositionEffect : MonoBehaviour {

    public GameObject target = null;

    private Vector3 startPosition = new Vector3();

    public Vector3 currentDistance = new Vector3();
    public Vector3 currentDirection = new Vector3();
    private Vector3 nextPosition = new Vector3();
    public float cicleTime = 2f;
    public float minProximity = 0.01f;
    private float velocityDesired = 0f;

    private bool isReturning = false;

    public float betweenCyclesInterval = 1f;
    private float startWaitingInterval = 0;
    private float waitingInterval = 0f;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable(){
        if(null == this.target){
            throw new UnityException("Coloque um [TARGET] em [ChangePositionEffect]");
        }

        this.startPosition = this.gameObject.transform.localPosition;
        float distance = (this.startPosition- this.target.transform.localPosition).magnitude;
        float double_distance = distance * 2;
        // The speed covers twice the distance, out and back; example: distance 3 with cicleTime 2
        // gives 6 / 2 = 3 units per second.
        this.velocityDesired = double_distance / this.cicleTime;
    }
	
	// Update is called once per frame
	void Update () {

        // startWaitingInterval begins at zero, so the first leg starts only once real time since
        // startup passes betweenCyclesInterval.
        if(Time.realtimeSinceStartup - this.startWaitingInterval > this.betweenCyclesInterval){

        if(!this.isReturning){
            this.currentDistance = this.target.transform.localPosition - this.gameObject.transform.localPosition;
        }
        else{
            this.currentDistance = this.startPosition - this.gameObject.transform.localPosition;
        }

        if(this.currentDistance.magnitude < this.minProximity){
            this.isReturning = !this.isReturning;
            // The pause starts only on arrival back at the start, when isReturning flips to false.
            if(!this.isReturning){
                this.startWaitingInterval = Time.realtimeSinceStartup;
            }
        }

        this.currentDirection = this.currentDistance.normalized;

        this.nextPosition = this.gameObject.transform.localPosition + this.currentDirection * (this.velocityDesired * Time.deltaTime);
        this.gameObject.transform.localPosition = this.nextPosition;
        }
	}
}
