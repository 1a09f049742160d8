/*
 * Rotates the object about local Z in steps of rotateDegrees_Z. Each step takes rotatingInterval
 * seconds of real time and is followed by a pause, and the steps cycle through a full turn. Awake
 * disables the component on platforms that are not selected and precomputes the cumulative target
 * angles. OnEnable can restore the starting rotation, then enters either the rotating state or the
 * first wait. Update calls whichever state delegate is current; each GoTo method resets the timer
 * and swaps the delegate.
 */
using UnityEngine;
using AlnoRo.Platform;

public class RotateAndStop : InPlatformBase { 

    [Range(1,359)]
    public int rotateDegrees_Z = 45;

    public float rotatingInterval = 1f;
    public float firstWatingInterval = 1f;
    public float waintingInterval = 1f;

    public bool resetOnEnable = true;

    public bool beginRotating = false;

    Vector3 initialRotation = new Vector3(0,0,0);

    /// <summary>
    /// The targets are cumulative angles from the initial rotation; for example, 90 gives 90, 180,
    /// 270 and 360.
    /// </summary>
    int[] targetAngles;
    int targetAngleIndex = 0;
    int targetAngle_Z;
    /// <summary>
    /// The angle is accumulated here instead of being read back from localEulerAngles, which wraps
    /// into 0..360 and would disturb the comparison with targets up to 360.
    /// </summary>
    float rotatedAngle_Z = 0f;

    float cycleStartTime;
    float lastTime;
    float thisTime;

    float deltaTime;

    Vector3 angleStep = new Vector3(0,0,0);
    Vector3 newEulerAngles = new Vector3(0,0,0);


    delegate void UpdateHandler();
    UpdateHandler functionRotating;
    UpdateHandler functionWaitingFirst;
    UpdateHandler functionWaiting;
    UpdateHandler currentFunction;

    protected override void Awake() {
        if (!this.IsSelectedPlatform()) {
            this.enabled = false;
            return;
        }

        // Captured once; OnEnable resets return to this rotation.
        initialRotation = this.gameObject.transform.localEulerAngles; 

        functionRotating = new UpdateHandler(this.Rotating);
        functionWaiting = new UpdateHandler(this.Waiting);
        functionWaitingFirst = new UpdateHandler(this.WaitingFirst);

        CalcTargetAngles();

    }

    public override void Execute() { 
    }


    void OnEnable() {

        if (resetOnEnable) {
            this.gameObject.transform.localEulerAngles = initialRotation;
            // Starts at -1 so the increment in GoToRotatingState lands on index 0.
            targetAngleIndex = -1;
            rotatedAngle_Z = 0f;
        }

        if (beginRotating) {
            GoToRotatingState();
        } else {
            GoToWaitingFirstTimeState();
        }
        

    }

    void CalcTargetAngles() {
        // Example: 45 leaves no remainder and gives 8 steps, while 50 leaves 10 and throws.
        int remain = 360 % rotateDegrees_Z;

        if (remain != 0)
            throw new UnityException("A classe RotateAndStop trabalha com angulos que podem completar 360");

        int rotations = 360 / rotateDegrees_Z;

        targetAngles = new int[rotations];

        for (int i = 0; i < rotations;i++ ){
            targetAngles[i] = rotateDegrees_Z * (i + 1);
        }

        targetAngleIndex = -1;
        
    }

	

    void Update() {
        currentFunction();
    }

    void ResetTime() {
        cycleStartTime = Time.realtimeSinceStartup;
        lastTime = cycleStartTime;
    }

    void CalcDeltaTime() {

        thisTime = Time.realtimeSinceStartup;
        deltaTime = thisTime - lastTime;
        lastTime = thisTime;
    }
    
    void GoToRotatingState() {
        ResetTime();

        targetAngleIndex++;
        // After the last target (360), the index wraps to 0 and the accumulated angle restarts at
        // 0. Since 360 and 0 are the same orientation about Z, nothing visibly jumps.
        if (targetAngleIndex > targetAngles.Length-1) {
            targetAngleIndex = 0;
            rotatedAngle_Z = 0f;
        }

        targetAngle_Z = targetAngles[targetAngleIndex];

        currentFunction = functionRotating;
    }

    void GoToWaitingState() {
        ResetTime();
        currentFunction = functionWaiting;
    }

    void GoToWaitingFirstTimeState() {
        ResetTime();
        currentFunction = functionWaitingFirst;
    }


    void WaitingFirst() {
        if (Time.realtimeSinceStartup-cycleStartTime>firstWatingInterval) {
            GoToRotatingState();
        }
    }

    void Waiting() {
        if (Time.realtimeSinceStartup - cycleStartTime > waintingInterval) {
            GoToRotatingState();
        }
    }
    
    void Rotating() {    

        CalcDeltaTime();
        
        // The step is proportional to the fraction of the interval that passed. Example: 45
        // degrees over 1 s with a 0.02 s frame gives 0.9 degrees.
        angleStep.Set(0,0,rotateDegrees_Z * (deltaTime/rotatingInterval));
        
        newEulerAngles = this.gameObject.transform.localEulerAngles;
        rotatedAngle_Z += angleStep.z;

        // Overshoot is clamped, so each step ends exactly on its target; an accumulated 90.4
        // against a target of 90 becomes 90.
        if (rotatedAngle_Z >= targetAngle_Z) {
            rotatedAngle_Z = targetAngle_Z; 
            GoToWaitingState();
        }
        // Z is set absolutely from the initial angle plus the accumulated angle, while X and Y
        // keep their current values.
        newEulerAngles.z = initialRotation.z + rotatedAngle_Z;


        this.gameObject.transform.localEulerAngles = newEulerAngles;
    }



} 
