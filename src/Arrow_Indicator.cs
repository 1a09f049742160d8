/*
 * Blinks this object's renderer on a fixed real-time interval, and removes the object once the
 * collider set in waitingFor enters its 2D trigger. Removal either destroys the object or only
 * disables and deactivates it, depending on autoDestroy.
 */
using UnityEngine;

public class Arrow_Indicator : MonoBehaviour 
{
    public Collider2D waitingFor;
    public bool autoDestroy = true;
    public float animateInterval = 1.0f;
    private float timeLastAnimate;
	// Use this for initialization
	void Start() 
    {
	}

    void Animate()
    {
        // Uses real time, so the blink goes on while Time.timeScale is zero; with animateInterval
        // 1.0 the renderer flips about once per second.
        if (Time.realtimeSinceStartup - timeLastAnimate > animateInterval)
        {
            timeLastAnimate = Time.realtimeSinceStartup;
            this.GetComponent<Renderer>().enabled = !this.GetComponent<Renderer>().enabled;
        }
    }

	// Update is called once per frame
	void Update () 
    {
        Animate();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // With waitingFor left null, no trigger ever removes the indicator.
        if (null != waitingFor && waitingFor.gameObject == other.gameObject)
        {
            if (autoDestroy)
                Object.Destroy(this.gameObject);
            else
            {
                this.enabled = false;
                this.gameObject.SetActive(false);
            }
        }
    }
}
