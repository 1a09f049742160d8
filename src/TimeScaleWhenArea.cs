/*
 * Slows game time while a chosen Rigidbody2D object passes through this trigger area, then ramps
 * the speed back up. The trigger callbacks set an entering or exiting flag and stamp the start in
 * real time. Update then interpolates timeScale each frame between timeScale_Normal and
 * targetTimeScale, and scales fixedDeltaTime with it. When whoMinVelocity is non-zero, an object
 * slower than that limit does not start the slowdown, or turns it around. Destroying the component
 * resets timeScale to 1.
 */
using UnityEngine;

public class TimeScaleWhenArea : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every instance whose skipSomeTimes is set. It flips on each of
    /// their Awakes, so every second such instance deactivates itself.
    /// </summary>
    private static bool skipThisTime = false;

    public GameObject who;
    private Rigidbody2D whoBody;
    public float whoMinVelocity;
    public bool skipSomeTimes;

	private float fixedDeltaTime_Initial; 

    public float targetTimeScale = 1f;
	/// <summary>
	/// fixedDeltaTime is set to timeScale divided by this, which keeps physics at applyFPS steps
	/// per real second. For example, scale 0.5 at 30 gives about 0.0167 s.
	/// </summary>
	public int applyFPS = 30; // Melhora a taxa de quadros
	public float inChangingTime = 1f;
	public float outChangingTime = 1f;
    

	public float timeScale_Normal = 1f;
	private float inAreaTime = 0f;
	private float outAreaTime = 0f;
	private float outStartTimeScale = 1f;
	private bool enteringArea = false;
	private bool exitingArea = false;

    void Awake (){
        if (skipSomeTimes){
            if (skipThisTime){
                gameObject.SetActive (false);
            } 
            skipThisTime = !skipThisTime;
        }
    
    }

	void Start () {
        if (who == null){
            throw new UnityException("Em [TimeScaleWhenArea] setar o [who]");
        }
        whoBody = who.GetComponent<Rigidbody2D>();
        if (whoBody == null){
            throw new UnityException("Em [TimeScaleWhenArea] , o [who] precisa ter um RigidBody2D");
        }
	
		this.fixedDeltaTime_Initial = Time.fixedDeltaTime;
	}

	void OnDestroy (){
		BackToNormal();
	}

	private void BackToNormal(){
		Time.timeScale = 1f;
		// At timeScale 1, a step of 1/applyFPS gives applyFPS physics steps per second.
		Time.fixedDeltaTime = 1f / applyFPS;
	}

	void Update () { 
		// Keeps ramping down only while timeScale is above target. Once the target is reached, the
		// last branch clears both flags, OnTriggerStay restarts the effect, and this test fails
		// again, so the scale stays at target.
		if (enteringArea && Time.timeScale > targetTimeScale) {
            if ((whoMinVelocity == 0f) || (whoBody.velocity.magnitude > whoMinVelocity)) { // Se não tem velocidade limite, OU o carro está andando nessa velocidade
                // Ramp fraction: 0 at entry and 1 after inChangingTime real seconds, then clamped.
                // With normal 1, target 0.25 and 1 s, at 0.4 s the new scale is 1 - 0.75*0.4 =
                // 0.7.
                float timeCalculatedPercent = Mathf.Min ((Time.realtimeSinceStartup - inAreaTime) / inChangingTime, 1f);
                float newTimeScale = timeScale_Normal - (timeScale_Normal - targetTimeScale) * timeCalculatedPercent;
				newTimeScale = Mathf.Max(newTimeScale, targetTimeScale);
				Time.timeScale = newTimeScale;
				Time.fixedDeltaTime = newTimeScale / applyFPS;
            } else {
                // The object fell to or below the speed limit partway through the slowdown, so the
                // ramp turns back up.
                EndingEffect();
            }
		} else if (exitingArea && Time.timeScale < timeScale_Normal) {
			// Mesma roda, só que ao contrário
			float timeCalculatedPercent = Mathf.Min ((Time.realtimeSinceStartup - outAreaTime) / outChangingTime, 1f);
			// Ramps from the scale at exit time. For example, from 0.4 to normal 1 over 2 s, after
			// 1 s it is 0.4 + 0.6*0.5 = 0.7.
			float newTimeScale = outStartTimeScale + (timeScale_Normal - outStartTimeScale) * timeCalculatedPercent;
			newTimeScale = Mathf.Min(newTimeScale, timeScale_Normal);
			Time.timeScale = newTimeScale;
			Time.fixedDeltaTime = newTimeScale / applyFPS;
		} else { // Se não estiver com nenhuma animação, deixa que as outras animações funcionem
			// Clearing both flags is also what lets OnTriggerStay start a new effect while the
			// object is still inside.
			enteringArea = false;
			exitingArea = false;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (who == other.gameObject) {
            // A slow entry starts nothing here, though OnTriggerStay can still start the effect
            // later once the speed exceeds the limit.
            if ((whoMinVelocity == 0f) || (whoBody.velocity.magnitude > whoMinVelocity)) { // Se não tem velocidade limite, OU o carro está andando nessa velocidade
                StartingEffect();
            }
		}
	}

	void OnTriggerStay2D (Collider2D other) {
		// Acts only when no ramp is running. It restarts the effect after a ramp ends, or reverses
		// it when the speed crosses the limit while inside.
		if (who == other.gameObject && (!enteringArea && !exitingArea)) {
            float whoVelocity = whoBody.velocity.magnitude;
            if (whoMinVelocity == 0f) {
                StartingEffect();
            } else if (whoVelocity > whoMinVelocity) {
                StartingEffect();
            } else if (whoVelocity < whoMinVelocity) {
                EndingEffect();
            }
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (who == other.gameObject) {
			EndingEffect();
		}
	}

	private void StartingEffect () {
		// Uses real time, so the ramp length is not affected by the time scale it is changing.
		inAreaTime = Time.realtimeSinceStartup;
		outAreaTime = 0;
		enteringArea = true;
		exitingArea = false;
	}


	private void EndingEffect () {
		inAreaTime = 0;
		outAreaTime = Time.realtimeSinceStartup;
		// The exit ramp starts from the scale reached so far, so an interrupted slowdown does not
		// jump back to normal.
		outStartTimeScale = Time.timeScale;
		enteringArea = false;
		exitingArea = true;
	}
}
