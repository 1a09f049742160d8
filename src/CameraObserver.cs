/*
 * Drives a scripted camera tour over the PointObserve objects found in the scene, visited in
 * ascending orderNumber. Start loads and sorts the points, and setting Active to true (by hand or
 * through automaticStart) takes point 0 if no point is current. Each active frame, Update eases
 * the camera's Z toward the point's depth and computes a chase velocity that FixedUpdate writes
 * into body2D. It starts the dwell timer only once the camera is within the point's
 * minDistanceObserving. Touches can jump to the last point or advance by one, and stepping past
 * the end calls OnFinish, which stops the body, disables the component, shows onFinishEnableThis
 * and raises the done event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelleVia;

public class CameraObserver : CameraBehaviorBase {


    #region Define Inspector

    public PlayerNumber playerNumber = PlayerNumber.Player1;

    public List<PointObserve> points = new List<PointObserve>();
    public bool touchToSkip = true;
    public int touchCount = 1;

    #endregion

    #region Variaveis de Controle

    protected int                 currentIndex                  = -1;
    protected PointObserve        currentPoint                  = null;
    protected bool                _active                       = false;
    protected float               _zoomOffsetByCameraAspet;
    protected Vector2             currentPointPosition          = new Vector2(0, 0);
    protected float               currentPointStartTime         = 0;


    #endregion

    public bool automaticStart = false;

    private int _currentTouchCount = 0;
    public bool touchToNext = false;
    public bool touchToNextImediate = false;
    public bool onNextImmediately = false;
    private bool onNextShowImmediately = false;
    public GameObject onFinishEnableThis;

    private bool update_skipThisTime = false;
    private bool fixedUpdate_skipThisTime = false;

    private float distanceMagnitude = 0.0f;
    private float desiredVelocity = 0.0f;
    private Vector2 desiredBodyVelocity = new Vector2();
    private Vector3 distanceFromTarget = new Vector3();
    private Vector3 targetDirection = new Vector3();
    private Vector3 newCameraPosition = new Vector3();
    private float _positionZ_Desired;



    /// <summary>
    /// The target is ignored; the observer's path comes only from the points list.
    /// </summary>
    public override void SetTarget(GameObject target) {
        return;
    }

    protected override void Awake() {
        base.Awake();
        _zoomOffsetByCameraAspet = GameConfig.Camera.offsetZoom_OnPlaying;
    }

    protected override void Start() {
        base.Start();
        LoadPointsFromScene();
        if (automaticStart) {
            Active = true;
        }
        // Hidden at start so the object appears only when OnFinish re-enables it.
        if (onFinishEnableThis != null) {
            onFinishEnableThis.SetActive(false);
        }
    }

    void OnEnable()
    {
        try
        {
            // Announces the start for this playerNumber each time the component is enabled; any
            // exception is caught and written to the tracer so enabling carries on.
            GameEvents.instance.Trigger_OnCameraObserverStart(playerNumber);
        }catch(Exception ex)
        {
            GameData.Tracer.Write("ERRO:" + ex.Message);
        }
    }

    public override void SignEvents()
    {
    }

    public void LoadPointsFromScene()
    {
        // The list is rebuilt from scratch, so points assigned by hand in the inspector are
        // replaced by the ones found in the scene.
        this.points.Clear();
        PointObserve[] allPoints = FindObjectsOfType(typeof(PointObserve)) as PointObserve[];
        if (allPoints != null)
        {
            SortedDictionary<int, PointObserve> _pointsSorted = new SortedDictionary<int, PointObserve>();
            foreach (PointObserve _p in allPoints)
            {
                // Order numbers act as unique keys: two points sharing one abort loading with an
                // exception, and points stays empty because it was already cleared.
                if (_pointsSorted.ContainsKey(_p.orderNumber)) { throw new UnityException("Dois PONTOS DE OBSERVAÇAO com o mesmo numero de ordem. Verifique"); }
                _pointsSorted.Add(_p.orderNumber, _p);
            }

            // SortedDictionary enumerates by ascending key, so orderNumbers 5, 1 and 3 become
            // points[0], points[1] and points[2] = 1, 3 and 5; gaps in the numbering are fine.
            foreach (PointObserve _p in _pointsSorted.Values) { this.points.Add(_p); }
        }
    }

    public void SetPoint(int index)
    {
        this.TryAssumePoint(index);
    }

    /// <summary>
    /// Setting false has no effect; once active, the tour stops only through OnFinish, which
    /// disables the component.
    /// </summary>
    public bool Active
    {
        get { return _active; }
        set {
            if (value) {
                // If point 0 cannot be taken (empty list), currentPoint stays null and the first
                // active Update calls OnFinish.
                if (!this.HasPointActivated()) { this.TryAssumePoint(0);  }
                _active = value;
            }
        }
    }

    protected bool TryAssumePoint(int index)
    {
        bool success = false;
        // An index at or past Count leaves currentPoint and currentIndex unchanged and returns
        // false, which callers treat as the end of the tour.
        if(points.Count > index)
        {
            currentPoint = points[index];
            currentIndex = index;
            if(null != currentPoint)
            {
                currentPointPosition        = currentPoint.getPosition2D();
                // Unscaled real time, so the dwell timer does not depend on Time.timeScale.
                currentPointStartTime       = Time.realtimeSinceStartup;

                success = true;
            }
        }
        return success;
    }
    protected bool HasPointActivated() { return (null != currentPoint); }

    private float TimeDuringCurrentPoint() { return (Time.realtimeSinceStartup - this.currentPointStartTime); }

    private void Update()
    {
        if(_active)
        {
            if (null != currentPoint)
            {   // Processar 
                this.UpdateZoom();
                this.UpdateChasingPosition();

                // Contar o tempo durante o foco no POINT
                // Se a camera ja esta proxima, iniciar o ciclo de espera
                float distanceWithCurrentTarget = (currentPoint.pointToObserver - gameObject.transform.position).magnitude;
                // Example: with observeTime 2, the camera reaches range at t=10 s, so the timer
                // restarts every frame until then, and GoNextPoint runs on the first frame after
                // t=12 s, provided the camera stays within range.
                if (distanceWithCurrentTarget > currentPoint.minDistanceObserving ) {
                    // Calculo do proximo ponto nao se inica enquanto a camera esta distante do ponto focado
                    currentPointStartTime       = Time.realtimeSinceStartup;
                }
                else if (TimeDuringCurrentPoint() > currentPoint.observeTime) { 
                    // Se a distancia ja eh suficiente, e o ciclo terminou, entao valida o ponto e vai para o próximo.
                    GoNextPoint();
                }


                // Controlar os sistemas de skip, com 1 ou varios toques
                if (this.touchToSkip) {
                    // Interaction is polled only when a touch mode is on, and touchToSkip takes
                    // precedence over touchToNext.
                    if (this.HasAnyUserInteraction()) {
                        int lastIndex = points.Count - 1;
                        // Skip jumps straight to the last point; on the last point a touch changes
                        // nothing and the tour ends after its observeTime.
                        if (currentIndex != lastIndex && !TryAssumePoint(lastIndex)) { OnFinish();  }
                    }
                }   
                else if (this.touchToNext)
                {
                    if (this.HasAnyUserInteraction()) {
                        // The one-shot flag makes the next UpdateChasingPosition teleport to the
                        // new point when onNextImmediately is set; it is cleared after that single
                        // use.
                        this.onNextShowImmediately = this.onNextImmediately;
                        GoNextPoint(); 
                    }
                }
            }
            else
            {   // Se acabaram os pontos, Finalizar :-D
                this.OnFinish();
            }
        }
        this.update_skipThisTime = !this.update_skipThisTime;
    }

    private void FixedUpdate()
    {
        // The chase velocity computed in Update reaches body2D only on alternate physics steps,
        // because the flag flips on each call.
        if (!this.fixedUpdate_skipThisTime) { body2D.velocity = desiredBodyVelocity; }
        this.fixedUpdate_skipThisTime = !this.fixedUpdate_skipThisTime;
    }

    protected bool HasAnyUserInteraction()
    {
        // A new touch, a left mouse click and any key press each count as one interaction for the
        // frame.
        bool anyInteraction = (Input.touchCount >= 1 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)
                             || Input.anyKeyDown;

        if (anyInteraction)
        {
            // Interactions are counted across frames, and only the touchCount-th one returns true
            // and resets the count; with touchCount 3, the first two taps are ignored and the
            // third triggers.
            if( (++this._currentTouchCount) == this.touchCount )
            {
                this._currentTouchCount = 0;
                return true;
            }
        }

        return false;
    }

    private void GoNextPoint()
    {
        int nextIndex = currentIndex + 1;
        // Past the last point TryAssumePoint fails and the tour ends.
        if (!TryAssumePoint(nextIndex)) { OnFinish(); return; }
    }

    private void UpdateChasingPosition()
    {
        // Change to the target position
        if(this.currentPoint.showImmediately || this.onNextShowImmediately)
        {
            this.onNextShowImmediately = false;
            this.gameObject.transform.position = this.currentPoint.pointToObserver;

        }
        else
        {
            distanceFromTarget = currentPoint.pointToObserver - this.gameObject.transform.position;
            targetDirection    = distanceFromTarget.normalized;

            distanceMagnitude = distanceFromTarget.magnitude;
            desiredVelocity = currentPoint.approachVelocityMax;

            if (distanceMagnitude <= currentPoint.reduceVelocityInDistance)
            {
                // Inside reduceVelocityInDistance the speed falls linearly toward
                // approachVelocityMin; with min 1, max 10 and a reduce distance of 5, 2.5 m left
                // gives Lerp(1, 10, 0.5) = 5.5 m/s.
                desiredVelocity = Mathf.Lerp(currentPoint.approachVelocityMin, currentPoint.approachVelocityMax, distanceMagnitude / currentPoint.reduceVelocityInDistance);
            }
            else
            {
                desiredVelocity = currentPoint.approachVelocityMax;
            }

            // Only X and Y are driven through the body; depth is handled separately by UpdateZoom
            // on the camera transform.
            desiredBodyVelocity = new Vector2(targetDirection.x * desiredVelocity , targetDirection.y * desiredVelocity);  
        }
    }

    private void UpdateZoom()
    {
        // Change the camera Z depth
        _positionZ_Desired = currentPoint.positionZ_Desired;
        // Points shown immediately skip the eased zoom and get their Z from the teleport in
        // UpdateChasingPosition.
        if (!currentPoint.showImmediately)
        {
            if (this._camera.transform.position.z != this._positionZ_Desired)
            {
                newCameraPosition = this._camera.transform.position;
                // Covering Time.deltaTime / zoomTime of the remaining gap each frame gives an
                // ease-out; with zoomTime 0.5 s at 50 fps, 4% of the gap is closed per frame.
                newCameraPosition.z = Mathf.Lerp(this._camera.transform.position.z, this._positionZ_Desired, Time.deltaTime / currentPoint.zoomTime);
                this._camera.transform.position = newCameraPosition;
            }
        }
    }
    
    private void OnFinish()
    {
        body2D.velocity = new Vector2(0, 0);
        // Emptying the list makes later TryAssumePoint and SetPoint calls fail until
        // LoadPointsFromScene runs again.
        points.Clear();
        // Disabling stops Update and FixedUpdate, so the zeroed velocity is not overwritten
        // afterwards.
        base.enabled = false;


        if (null != onFinishEnableThis)
        {
            onFinishEnableThis.SetActive(true);
        }
        
        GameEvents.instance.Trigger_OnCameraObserverDone(playerNumber);

        
    }
}
