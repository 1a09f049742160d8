/*
 * Lets the player pan and zoom a camera by touch while the game is paused, keeping it near a
 * target. OnPause records the real time and enables the component; OnEnable recomputes the touch
 * area and resets the zoom, and AimOnTarget seeds aimPosition within maxTargetDistance of the
 * target. Each Update measures unscaled elapsed time. It turns one-finger drags inside
 * areaTouchFixed into moves of aimPosition and two-finger pinches into a clamped desired Z, then
 * eases the transform toward both. The field of view read in Awake converts screen pixels into
 * world meters at the current depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraPaused : CameraBehaviorBase { 

    #region Definidos no Inspector

    /// <summary>
    /// Usado para definir qual camera esta atruibuida para este player atual.
    /// </summary>
    public PlayerNumber playerNumber = PlayerNumber.Player1;
    /// <summary>
    /// Allowed depth range for pinch zoom; the desired Z starts at the far end, -22.
    /// </summary>
    private float positionZ_Min = -22.0f;
    private float positionZ_Max = -8.0f;
    private float change_Z_Sensibility = 0.1f;
    private float velocityFactor_Z = 2.5f;
    private float positionZ_Desired = -22.0f;

    /// <summary>
    /// Radius in XY around the target within which the aim point is kept.
    /// </summary>
    private float maxTargetDistance = 11.5f;

    private float fingerPixelPerMeter = 0.1f;
    private float velocityFactor2D = 1.5f;
    private float fatorEsticador = 1.0f;  // se o range minimo eh 1, entao este eh o maximo o foco (este eh o multiplicador da distancia do alvo normal)

    public Rect areaTouchApparent = new Rect(0, 0, 800, 480);
    public Rect areaTouchFixed = new Rect(0, 0, 1, 1);
    #endregion

    private float onPauseTime;
    private const float MOVING_STEP_MULTIPLIER_BYPLATFORM = 3.3333f;
    /// <summary>
    /// Sign of the pan: Start leaves -1 for every player except Player2, which gets 1.
    /// </summary>
    float movingCameraStepMultiplier = -1;
    private const float const_personage_pos_z = 0;

    private float const_viewAngle          = 0;
    private float const_viewAngleAlpha_rad = 0;
    private float const_sinAlpha           = 0;
    private float const_cosAlpha           = 0;

    private Vector2 aimPosition = new Vector2(0, 0);
    private Vector2 touchYInvert = new Vector2(0,0);
    private List<Touch> currentTouches = new List<Touch>();
    private Vector2 touchMovedDeltaPosition = new Vector2();
    private Vector3 desiredPosition = new Vector3(0, 0, 0);
    private GameObject _target;
    private float lastUpdateTime = 0.0f;
    private float currentUpdateDeltaTime = 0.0f;

    protected override void Awake()
    {
        base.Awake();
        const_viewAngle          = this._camera.fieldOfView;
        // Alpha is half of the angle left over by the vertical field of view, so cos/sin of alpha
        // equals tan(fov/2), and the visible height at distance d is 2·d·cos/sin; a fov of 60°
        // gives alpha 60° and a ratio of about 0.577.
        const_viewAngleAlpha_rad = ((180 - const_viewAngle) / 2) * Mathf.Deg2Rad; // Convert inner viewAngle faixa de angulacao
        const_sinAlpha           = Mathf.Sin(const_viewAngleAlpha_rad);
        const_cosAlpha           = Mathf.Cos(const_viewAngleAlpha_rad);

        Debug.LogFormat("Camera Paused: viewAngle {0}", const_viewAngle);
        Debug.LogFormat("Camera Paused: alpha deg {0}", const_viewAngleAlpha_rad * Mathf.Rad2Deg);
        Debug.LogFormat("Camera Paused: alpha rad {0}", const_viewAngleAlpha_rad);
        Debug.LogFormat("Camera Paused: sin(alpha) {0}", const_sinAlpha);
        Debug.LogFormat("Camera Paused: cos(alpha) {0}", const_cosAlpha);
        Debug.LogFormat("Camera Paused: Screen.currentResolution.height {0}", Screen.currentResolution.height);

        float distance = 20.0f;
        // Same formula as ProcessTouch at a sample 20 m distance, used only for the log; with fov
        // 60° this is about 23.1 m.
        float heigth   = (distance) * (const_cosAlpha / const_sinAlpha) * 2;
        Debug.LogFormat("Camera Paused: SIMULANDO DISTANCIA={0}; Altura = {1}m ; Px/m = {2}", distance, heigth, Screen.currentResolution.height / (heigth));
    }

    protected override void Start()
    {
        base.Start();
        positionZ_Desired = positionZ_Min;
        // Player1 keeps -1, so its aim moves opposite to the finger, while Player2's moves with
        // it.
        if (playerNumber == PlayerNumber.Player2) movingCameraStepMultiplier = 1;
    }

    public override void SignEvents()
    {
    }

    void OnDestroy()
    {
    }

    public override void SetTarget(GameObject target)
    {
        _target = target;
        AimOnTarget();
    }

    private void AimOnTarget()
    {
        if (_target != null)
        {
            Vector2 positiJudgePosition = (Vector2)this.gameObject.transform.position;
            Vector2 targetPosition      = (Vector2)_target.transform.position;

            Vector2 difference = positiJudgePosition - targetPosition;
            // If the camera is farther than maxTargetDistance in XY, the aim goes to the point at
            // that radius on the line from the target toward the camera: with the camera at (20,0)
            // and the target at (0,0), the aim is (11.5,0). Otherwise the aim is where the camera
            // already is.
            if (difference.magnitude > this.maxTargetDistance)
            {
                Vector2 direction = difference.normalized;
                this.aimPosition = targetPosition + (direction * maxTargetDistance);
            }
            else
            {
                this.aimPosition = (Vector2)this.gameObject.transform.position;
            }
        }
    }


    public void OnPause()
    {
        // Timing uses unscaled real time, so Update's delta does not depend on Time.timeScale;
        // seeding lastUpdateTime here keeps the first delta after pausing from spanning the time
        // the component was off.
        onPauseTime        = Time.realtimeSinceStartup;
        this.lastUpdateTime = this.onPauseTime;
        // If the component was disabled, enabling it runs OnEnable, which aims again and resets
        // the zoom target.
        enabled = true;
        AimOnTarget();
    }

    void OnEnable()
    {
        this.lastUpdateTime = this.onPauseTime;
        AimOnTarget();

        // areaTouchFixed is recomputed from areaTouchApparent, with the 800x480 reference rect,
        // every time the component is enabled.
        GUI_BASE.CalculateScreenFactor(new Rect(0, 0, 800, 480));
        this.areaTouchFixed           = GUI_BASE.CalculateProporcional_Static(this.areaTouchApparent);
        // Each pause starts fully zoomed out at positionZ_Min.
        positionZ_Desired = positionZ_Min;
    }

    private void ProcessTouch()
    {
        currentTouches.Clear();
        if (Input.touchCount > 0)
        {
            foreach (Touch t in Input.touches)
            {
                // Touch positions have their origin at the bottom-left, so Y is flipped before
                // testing against the top-down rect; touches outside the area are ignored.
                touchYInvert.Set(t.position.x, Screen.height - t.position.y);
                if (areaTouchFixed.Contains(touchYInvert)) currentTouches.Add(t);
            }
        }


        // Exactly one finger pans, exactly two zoom, and three or more do nothing.
        if (currentTouches.Count == 1)
        {
            Touch singleFinger = currentTouches[0];
            switch (singleFinger.phase)
            {
                case TouchPhase.Began:
                    break;
                case TouchPhase.Moved:
                    touchMovedDeltaPosition = singleFinger.deltaPosition;
                    if (touchMovedDeltaPosition.magnitude > 0)
                    {
                        float currentCameraZ = Mathf.Abs(gameObject.transform.position.z);

                        // Visible height in meters at the current distance, from the Awake ratio;
                        // pixels per meter then converts the finger's pixel delta into world
                        // meters.
                        float viewHeightMeters = (currentCameraZ) * (const_cosAlpha / const_sinAlpha) * 2;
                        fingerPixelPerMeter = Screen.currentResolution.height / (viewHeightMeters);
                        // With Z at -22 and fov 60°, the view is about 25.4 m tall, which on a
                        // 1080 px screen is about 42.5 px/m; an 85 px drag is then 2 m, and after
                        // ×-1 for Player1 and ×3.3333 the aim moves about -6.7 m.
                        Vector2 deltaMeter = ((touchMovedDeltaPosition / fingerPixelPerMeter) * movingCameraStepMultiplier) * MOVING_STEP_MULTIPLIER_BYPLATFORM;
                        Vector2 sugestion = aimPosition = aimPosition + deltaMeter;

                        Vector2 personagePos = (Vector2)_target.transform.position;
                        Vector2 personageDifference = sugestion - personagePos;

                        // A suggestion outside maxTargetDistance is pulled back onto that radius
                        // (times fatorEsticador) only when it is also farther from the target than
                        // the camera is now, so drags coming back in from outside are kept as
                        // given.
                        if (personageDifference.magnitude > maxTargetDistance)
                        {
                            Vector2 judgePos = (Vector2)gameObject.transform.position;
                            Vector2 personageToJudgeDist = judgePos - personagePos;

                            if (personageDifference.magnitude > personageToJudgeDist.magnitude)
                            {
                                sugestion = personagePos + personageDifference.normalized * (maxTargetDistance * fatorEsticador);
                            }
                        }
                        // This write replaces the provisional value assigned above with the
                        // possibly clamped one.
                        aimPosition = sugestion;
                    }
                    break;
                case TouchPhase.Ended:
                    break;
            }
        }
        else if (currentTouches.Count == 2)
        {
            Touch primary = currentTouches[0];
            Touch secondary = currentTouches[1];
            if ((primary.phase == TouchPhase.Began || primary.phase == TouchPhase.Moved))
            {
                if (secondary.phase == TouchPhase.Began || secondary.phase == TouchPhase.Moved)
                {
                    // Find the position in the previous frame of each touch.
                    Vector2 touchZeroPrevPos = primary.position - primary.deltaPosition;
                    Vector2 touchOnePrevPos = secondary.position - secondary.deltaPosition;

                    // Find the magnitude of the vector (the distance) between the touches in each frame.
                    float prevTouchDeltaMag = Vector2.Distance(touchZeroPrevPos, touchOnePrevPos);
                    float touchDeltaMag = Vector2.Distance(primary.position, secondary.position);

                    // Find the difference in the distances between each frame.
                    float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
                    // Spreading the fingers raises positionZ_Desired toward positionZ_Max; a 40 px
                    // spread adds 4, moving -22 to -18.
                    this.positionZ_Desired += deltaMagnitudeDiff * this.change_Z_Sensibility;

                    if (this.positionZ_Desired > this.positionZ_Max) { this.positionZ_Desired = this.positionZ_Max; }
                    if (this.positionZ_Desired < this.positionZ_Min) { this.positionZ_Desired = this.positionZ_Min; }
                }
            }
        }
        else
        {
            // Tem mais de 2 toques na tela
        }

    }

    private void Update()
    {
        // Real-time delta drives all the easing below; the call order matters because UpdateZoom
        // only fills desiredPosition.z, which UpdatePosition then writes to the transform together
        // with the new XY.
        this.currentUpdateDeltaTime = Time.realtimeSinceStartup - this.lastUpdateTime;
        this.lastUpdateTime = Time.realtimeSinceStartup;
        ProcessTouch();
        UpdateZoom();
        UpdatePosition();
    }

    private void UpdateZoom()
    {
        desiredPosition = gameObject.transform.position;
        // Each frame closes currentUpdateDeltaTime × 2.5 of the remaining depth gap, which is 5%
        // at 20 ms.
        desiredPosition.z = Mathf.Lerp(desiredPosition.z, this.positionZ_Desired, this.currentUpdateDeltaTime * velocityFactor_Z);
    }

    private void UpdatePosition()
    {
        Vector2 newPosition;
        Vector2 currentPosition = (Vector2)gameObject.transform.position;


        // Beyond 3 m the easing rate rises from 1.5 to 2.25 per second of delta; at 20 ms that
        // closes 4.5% instead of 3% of the gap per frame.
        if (Vector2.Distance(currentPosition, aimPosition) > 3.0f)
        {
            newPosition = Vector2.Lerp((Vector2)gameObject.transform.position, aimPosition, this.currentUpdateDeltaTime * velocityFactor2D * 1.5f);
        }
        else
        {
            newPosition = Vector2.Lerp((Vector2)gameObject.transform.position, aimPosition, this.currentUpdateDeltaTime * velocityFactor2D);
        }


        desiredPosition.Set(newPosition.x, newPosition.y, desiredPosition.z);
        gameObject.transform.position = desiredPosition;

    }
}
