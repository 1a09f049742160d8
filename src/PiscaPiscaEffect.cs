/*
 * Blinks the object's renderer on and off every interval seconds of real time, starting from the
 * beginEnabled state.
 */
using UnityEngine;

public class PiscaPiscaEffect : MonoBehaviour 
{
    public bool beginEnabled = true;

    public float interval = 1.0f;

    float lastTime;
	// Use this for initialization
	void Start() 
    {
        // Start throws when the object has no Renderer, because Update toggles that renderer each
        // interval.
        if (null == GetComponent<Renderer>())
        {
            throw new UnityException("PiscaPiscaEffect so pode ser usado onde exitir um renderer");
        }

        lastTime = Time.realtimeSinceStartup;
        GetComponent<Renderer>().enabled = beginEnabled;
	}
	
	// Update is called once per frame
	void Update() 
    {
        if (Time.realtimeSinceStartup - lastTime > interval)
        {
            GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
            lastTime = Time.realtimeSinceStartup;
        }
	}
}
