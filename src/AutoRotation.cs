/*
 * Spins the object by degreesPerSecond in real time and resets its local rotation to initialAngle
 * whenever the game-wide resume event fires. The handler is subscribed in Start and removed in
 * OnDestroy.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour {

    public Vector3 degreesPerSecond = new Vector3(0,0,0);

    public Vector3 initialAngle = new Vector3(0,0,0);

    public bool resetAngleOnResume = true;
    
    /// <summary>
    /// The timing fields use Time.realtimeSinceStartup, so the rotation keeps going even when
    /// Time.timeScale is zero.
    /// </summary>
    float lastTime;
    float thisTime;
    float deltaTime;
    Vector3 angleStep = new Vector3(0,0,0);

	void Start () {
        GameEvents.instance.OnResume += new GameEvents.OnResumeEventHandler(OnResume);
	}

    
    void OnEnable() {
        // Restarting the clock on enable stops the time spent disabled from arriving as one large
        // step in the first frame.
        lastTime = Time.realtimeSinceStartup;
    }

    void OnDestroy(){
        GameEvents.instance.OnResume -= new GameEvents.OnResumeEventHandler(OnResume);
    }

    void OnResume() {
        ResetAngle();    
    }

    void ResetAngle() {
        Quaternion q = this.gameObject.transform.localRotation;
        // Euler angles are in degrees and replace the whole local rotation.
        q.eulerAngles = initialAngle;
        this.gameObject.transform.localRotation = q;
    }


	
	void Update () {
        Quaternion thisStep = this.gameObject.transform.localRotation;

        thisTime = Time.realtimeSinceStartup;
        deltaTime = thisTime - lastTime;
        lastTime = thisTime;


        // The step is composed onto the current rotation as a quaternion, so no Euler angles are
        // read back from it.
        angleStep.Set(degreesPerSecond.x * deltaTime, degreesPerSecond.y * deltaTime, degreesPerSecond.z * deltaTime);
        // Multiplying on the right applies the step about the object's local axes. Example: z = 90
        // degrees per second over a 0.02 s frame gives a 1.8 degree step.
        thisStep = thisStep * Quaternion.Euler(angleStep);

        this.gameObject.transform.localRotation = thisStep;
	}
}
