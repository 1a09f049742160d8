/*
 * Follows a Rigidbody2D target during play. It steers the camera's own body2D velocity toward a
 * lead point ahead of the target and picks a depth from the target's speed. Start takes the target
 * from cameraController and indexes the enabled LookAtThis objects. Trigger callbacks on this
 * object's collider then select one of them as lookThat, which pulls the framing toward it and can
 * dictate the depth. Update goes through UpdateFunction, which idles until waitBeforeStart real
 * seconds have passed and then runs Update_Z before UpdateChasingPosition each frame. Moves to a
 * higher (less negative) desired Z are held back by WAIT_TIME_FOR_ZOOM_IN, while moves to a lower
 * Z apply at once.
 */
using System.Collections.Generic;
using UnityEngine;
using TelleVia;

public class CameraPlaying : CameraBehaviorBase
{
    public CameraController cameraController;
    public float            waitBeforeStart;

    protected float         timeStart;
    public GameObject       chaseObject;
    public Rigidbody2D      chaseBody;

    private float currentVelocity = 0;
    private float _desiredPositionZ;
    private float _currentPositionZ;
    private float _zoomOffsetByCameraAspet;

    private LookAtThis          lookThat                    = null;
    public GameObject           lookThatGameObject          = null;
    private float               lookThatDistanceMagnitude   = 0;
    private Vector2             lookThatDirection;
    private Vector2             lookThatDistance;
    private bool                isLookingThat               = false;

    /// <summary>
    /// Added to the velocity-based lead distance before the chase error is computed.
    /// </summary>
    public Vector2              offSet = new Vector2(0, 0);
    public  bool   beginOnTarget = true;
    /// <summary>
    /// Lead distance reached at maxTargetVelocity; maxDistanceFromTarget_Y copies it in Start when
    /// left at 0.
    /// </summary>
    public  float  maxDistanceFromTarget    = 10f;
    public  float  maxDistanceFromTarget_Y;
    private Vector2 targetVelocity  = new Vector2(0,0);
    private float   distanceDesired_X = 0;
    private float   distanceDesired_Y = 0;
    public  float   maxTargetVelocity       = 15;
    public  float   positionVelocityReaction = 1;
    public  float   positionVelocityReaction_Z = 0.8f;

    /// <summary>
    /// Camera-to-target distance above which the camera jumps onto the target instead of chasing
    /// it.
    /// </summary>
    public float setOnTargetWhenDistance = 50.0f;

    private int fpsCount = 0;
    private int processForEachFPS = 1;

    public  Vector2 consideredTargetPosition = new Vector2();
    public  bool    DEBUG_SHOW_POSITIONS                =false;
    public  GameObject debugTargetPosition              =null;
    
    Vector2 _currentDistance = new Vector2(0,0);
    Vector3 cameraNewPosition;

    Vector2 _bodyVelocityDirection = new Vector2(0,0);

    private float _diffDirectionFactor;

    //////////////////////////////
    // Controle dos Zooms
    // ////////////////////////////
    public float velocity1 = 1; //m/s  Abaixo disso o zoom deve manter o primeiro nivel
    public float velocity2 = 10; //m/s  Abaixo disso o zoom deve manter o primeiro nivel
    public float velocity3 = 15; //m/s  Abaixo disso o zoom deve manter o segundo nivel
    public float velocity4 = 20; //m/s  Abaixo disso o zoom deve manter o terceiro nivel
    /// <summary>
    /// Depth per speed band: below velocity1 gives velocity0_Z, below velocity2 gives velocity1_Z,
    /// and so on up to velocity4_Z at velocity4 or faster; with the defaults, 12 m/s gives -16.
    /// </summary>
    public float velocity0_Z = -8;
    public float velocity1_Z = -12;
    public float velocity2_Z = -16;
    public float velocity3_Z = -20;
    public float velocity4_Z = -24;
    private float _timeWaitingForZoomIn;
    /// <summary>
    /// Seconds of accumulated frames requesting a higher Z before the desired Z is allowed to rise.
    /// </summary>
    private const float WAIT_TIME_FOR_ZOOM_IN = 4.8f;

    // VERIFICA LOOKATTHIS
    private Dictionary<GameObject, LookAtThis> lookThatObjects = new Dictionary<GameObject, LookAtThis>();
    public float lookThatMaxDistance = 15;

    protected SimpleFunction UpdateFunction;


    /// <summary>
    /// Speed as last measured by Update_Z; it is not refreshed while lookThat dictates the depth,
    /// and the setter discards writes.
    /// </summary>
    public float characterVelocity
    {
        get { return this.currentVelocity; }
        set { }
    }

    public GameObject GetTarget()
    {
        return this.chaseObject; 
    }

    public override void SetTarget(GameObject target)
    {
        // The chase reads the target's body velocity, so a target without a Rigidbody2D is
        // rejected with an exception.
        this.chaseBody = target.GetComponent<Rigidbody2D>();
        if(null == chaseBody)
        {
            throw new UnityException("Somente objetos com RigidBody2D podem ser alvos da CameraPlaying");
        }
        this.chaseObject = target;
    }

    public override void SignEvents() { }

    protected override void Awake()
    {
        base.Awake();
        // Update starts in the waiting stage; UpdateVerifyStartTime_Temp swaps in UpdateEffective
        // later.
        this.UpdateFunction = this.UpdateVerifyStartTime_Temp;
        this._zoomOffsetByCameraAspet = GameConfig.Camera.offsetZoom_OnPlaying;
        if(null != this.debugTargetPosition)
        {
            // The debug marker is destroyed on every Awake, so it never remains during play.
            Destroy(this.debugTargetPosition);
            this.debugTargetPosition = null;
        }
    }

    protected override void Start()
    {
        base.Start();
        this.processForEachFPS = 1;
        // A Y lead of 0 means the same lead as X.
        if (maxDistanceFromTarget_Y == 0) { maxDistanceFromTarget_Y = maxDistanceFromTarget; }
        // The controller is required; its chaseObject and chaseBody become the initial target.
        if (null == cameraController) { throw new UnityException("O [CameraPlaying] precisa de um [cameraController]");  }
        this.chaseObject = cameraController.chaseObject;
        this.chaseBody = cameraController.chaseBody;
        if (beginOnTarget) { SetPositioOnTarget();  }
        this.timeStart      =  Time.realtimeSinceStartup;
        GUIHelper guiHelper =  this.gameObject.GetComponent<GUIHelper>();
        if (null != guiHelper) { guiHelper.enabled = false; }
        this.Find_LookAtThisObjects();

    }

    private void Find_LookAtThisObjects()
    {
        this.lookThatObjects.Clear();
        // Only enabled LookAtThis components are indexed, keyed by GameObject, so at most one is
        // kept per object.
        LookAtThis[] allLook = FindObjectsOfType<LookAtThis>();
        if(allLook != null)
        {
            foreach(LookAtThis _lookAt in allLook)
            {
                if(_lookAt.enabled && null != _lookAt.gameObject)
                {
                    this.lookThatObjects[_lookAt.gameObject] = _lookAt;
                }
            }
        }
        // With nothing to look at, this object's own Collider2D is turned off, so the trigger
        // callbacks below stop firing.
        if(this.lookThatObjects.Count == 0)
        {
            Collider2D collider = this.gameObject.GetComponent<Collider2D>();
            if(null != collider) { collider.enabled = false; }
        }
    } 


    protected virtual void UpdateVerifyStartTime_Temp()
    {
        // Uses unscaled real time since Start; once waitBeforeStart is exceeded, the delegate is
        // replaced and this check no longer runs.
        if ((Time.realtimeSinceStartup - this.timeStart) > this.waitBeforeStart)
        {
            this.UpdateFunction = this.UpdateEffective;
        }
    }

    private void UpdateEffective()
    {
        // Update_Z runs first and reads lookThatDistanceMagnitude, which UpdateChasingPosition
        // computes, so the depth decision uses the previous frame's distance.
        this.Update_Z();
        this.UpdateChasingPosition();
    }

    protected delegate void SimpleFunction();

    private void Update()
    {
        this.UpdateFunction();
    }

    public void SetPositioOnTarget()
    {
        // Only X and Y move; the camera keeps its depth.
        Vector3 targetPosition  = chaseObject.transform.position;
        Vector3 judgePosition   = this.transform.position;
        judgePosition.x         = targetPosition.x;
        judgePosition.y         = targetPosition.y;
        this.transform.position = judgePosition;

    }

    private void UpdateChasingPosition()
    {
        this.isLookingThat = false;
        targetVelocity.Set(this.chaseBody.velocity.x, this.chaseBody.velocity.y);
        // Setar que o LookThat existe e ta ativo.
        if (null       != this.lookThatGameObject && this.lookThatGameObject.activeInHierarchy)
        {
            this.lookThatDistance           = this.lookThatGameObject.transform.position - chaseObject.transform.position;
            this.lookThatDistanceMagnitude  = this.lookThatDistance.magnitude;
            if(this.lookThatDistanceMagnitude < this.lookThatMaxDistance)
            {
                // Below 3 m/s the framing sits halfway between the target and lookThat.
                if (this.targetVelocity.magnitude < 3)
                {
                    this.consideredTargetPosition = Vector3.Lerp(this.chaseBody.transform.position, this.lookThatGameObject.transform.position, 0.5f);
                }
                else
                {
                    this._bodyVelocityDirection         = this.targetVelocity.normalized; 
                    this.lookThatDirection              = this.lookThatDistance.normalized;
                    // The weight grows with how much the travel direction differs from the
                    // direction to lookThat: heading straight at it gives 0 (target only), while
                    // perpendicular or away gives a difference of at least 1, clamped, so 0.5
                    // (midway).
                    _diffDirectionFactor                = Vector2.ClampMagnitude( this._bodyVelocityDirection - this.lookThatDirection, 1).magnitude;

                    consideredTargetPosition            = Vector3.Lerp(this.chaseBody.transform.position , this.lookThatGameObject.transform.position , _diffDirectionFactor * 0.5f );
                }
                this.isLookingThat = true;
            }
            else
            {
                this.consideredTargetPosition  = this.chaseBody.transform.position;
            }
        }
        else
        {
            this.consideredTargetPosition  = this.chaseBody.transform.position;
        }

        // InverseLerp clamps to 0..1, so the lead ranges from 0 to maxDistanceFromTarget and is 0
        // for zero or negative velocity; vx 7.5 with maxTargetVelocity 15 and
        // maxDistanceFromTarget 10 gives 5.
        distanceDesired_X = Mathf.InverseLerp(0, maxTargetVelocity, targetVelocity.x) * maxDistanceFromTarget;
        distanceDesired_Y = Mathf.InverseLerp(0, maxTargetVelocity, targetVelocity.y) * maxDistanceFromTarget_Y;

        // Calculo dos deltas
        _currentDistance.Set( (this.gameObject.transform.position.x - this.consideredTargetPosition.x) , (gameObject.transform.position.y - this.consideredTargetPosition.y));
        // Over setOnTargetWhenDistance away, the camera snaps onto the target, and that frame
        // neither depth nor body velocity is updated.
        if(this._currentDistance.magnitude > this.setOnTargetWhenDistance)
        {
            this.SetPositioOnTarget();
        }
        else
        {
            distanceDesired_X += offSet.x;
            distanceDesired_Y += offSet.y;
            float deltaX = distanceDesired_X - _currentDistance.x;
            float deltaY = distanceDesired_Y - _currentDistance.y;


            cameraNewPosition = this.gameObject.transform.position;
            // Depth is applied through the transform, using the value eased in Update_Z, while XY
            // motion goes through the body.
            cameraNewPosition.z = this._currentPositionZ;
            this.gameObject.transform.position = cameraNewPosition;

            // A proportional chase: the camera matches the target's velocity plus the gap error
            // times positionVelocityReaction; with target vx 7.5, a desired lead of 5 and the
            // camera 2 ahead, deltaX is 3, giving 10.5 m/s.
            this.body2D.velocity = new Vector2(targetVelocity.x + deltaX * positionVelocityReaction, targetVelocity.y + deltaY * positionVelocityReaction);
        }
    }

    private void Update_Z()
    {
        // Ajuste do componente Z DESEJADO (depende da velocidade a diferença é feita com desired_Z, nao o atual)
        if (this.lookThat != null && this.lookThat.gameObject.activeInHierarchy && this.lookThatDistanceMagnitude < this.lookThatMaxDistance)
        {
            // An active lookThat in range dictates the depth, bypassing the speed bands and
            // leaving currentVelocity unchanged.
            this._desiredPositionZ = this.lookThat.cameraDesiredZ;
        }
        else
        {
            currentVelocity = chaseBody.velocity.magnitude;

                 if (currentVelocity < velocity1){
                SetDesired_Z(velocity0_Z);
            }
            else if (currentVelocity < velocity2)   {
                SetDesired_Z(velocity1_Z);
            }
            else if (currentVelocity < velocity3){
                SetDesired_Z(velocity2_Z);
            }
            else if (currentVelocity < velocity4)    {
                SetDesired_Z(velocity3_Z);
            }else {
                SetDesired_Z(velocity4_Z);
            }
        }
        // The camera's Z eases toward the desired Z plus the aspect offset, closing
        // positionVelocityReaction_Z × deltaTime of the gap per frame (1.6% at 20 ms with 0.8).
        this._currentPositionZ = Mathf.Lerp(this._camera.transform.position.z, this._desiredPositionZ + this._zoomOffsetByCameraAspet , positionVelocityReaction_Z * Time.deltaTime);
    }

    private void SetDesired_Z(float newDesired_z)
    {
        // Requests for a higher Z accumulate time and apply only after WAIT_TIME_FOR_ZOOM_IN; any
        // frame requesting an equal or lower Z resets the wait, so a drop from 12 to 5 m/s (-16 to
        // -12) must persist for 4.8 s.
        if (newDesired_z > this._desiredPositionZ){ // NEW MAIOR QUR O ATUAL (SAINDO)
            _timeWaitingForZoomIn += Time.deltaTime;
            if (_timeWaitingForZoomIn > WAIT_TIME_FOR_ZOOM_IN)
            {
                this._desiredPositionZ = newDesired_z;
                _timeWaitingForZoomIn = 0;
            }
        } else { // NEW MENOR QUE O ATUAL (ZOOM IN)
            this._desiredPositionZ = newDesired_z;
            _timeWaitingForZoomIn = 0;
        }
    }

    private bool CheckMustSeeThis(LookAtThis checkObj)
    {
        bool mustSee                = false;
        bool byDistance             = false;

        // The chased object itself is never a candidate.
        if (checkObj.gameObject != chaseObject)
        {
            float distance      = (chaseObject.transform.position - checkObj.gameObject.transform.position).magnitude;
            float distance_Y    = Mathf.Abs(chaseObject.transform.position.y - checkObj.gameObject.transform.position.y);

            if (null != lookThatGameObject)
            {
                float distanceOld   = (chaseObject.transform.position - lookThatGameObject.transform.position).magnitude;
                // A candidate replaces the current lookThat only when it is closer to the target;
                // with none set, any candidate passes this stage.
                if (distance < distanceOld) { mustSee               = true; }
            } else                          { mustSee               = true; }

            if (mustSee) {
                // With useMinimalDistance set, the candidate must also be within minimalDistance,
                // and, when useMinimalDistance_Y is set, within minimalDistance_Y vertically.
                if (!checkObj.useMinimalDistance || ( (!checkObj.useMinimalDistance_Y || distance_Y < checkObj.minimalDistance_Y ) && distance < checkObj.minimalDistance) )
                {
                    byDistance = true;
                }
            }
        }
        return byDistance;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        LookAtThis otherBehaviour = null;
        // An entering object must be active, indexed in Start and pass CheckMustSeeThis; this can
        // swap in a closer lookThat.
        if (other.gameObject.activeInHierarchy && this.lookThatObjects.TryGetValue(other.gameObject, out otherBehaviour) && this.CheckMustSeeThis(otherBehaviour))
        {
            this.SetLookThat(otherBehaviour);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // While staying, a new candidate is taken only if nothing is selected; otherwise the
        // current selection is checked for release.
        if (null == this.lookThatGameObject)
        {
            LookAtThis otherBehaviour = null;
            if (other.gameObject.activeInHierarchy && this.lookThatObjects.TryGetValue(other.gameObject, out otherBehaviour) && this.CheckMustSeeThis(otherBehaviour)) {
                this.SetLookThat(otherBehaviour);
            }
        }
        else if(null != lookThat)
        {
            // Caso tenha minima distancia, verificar se o cara desligou no Core Camera Manager.
            if (lookThat.useMinimalDistance)
            {
                float distance      = (chaseObject.transform.position - this.lookThatGameObject.transform.position).magnitude;
                float distance_Y    = chaseObject.transform.position.y - this.lookThatGameObject.transform.position.y;
                // Caso a distancia minima tenha sido subrepassada , limpar o LookThat
                if (distance > lookThat.minimalDistance ||        
                    (lookThat.useMinimalDistance_Y && distance_Y > lookThat.minimalDistance_Y))
                {
                    ClearLookThat();
                }
            }
            // Nao tem distancia minima, desligar o coletivo que desliga o behaviour
            else if (!this.lookThat.enabled) {
                // A lookThat without distance limits is released once its component is disabled.
                ClearLookThat();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving the trigger releases only the currently selected object.
        if (this.lookThatGameObject == other.gameObject) { ClearLookThat(); }
    }

    private void SetLookThat(LookAtThis lookAtBehavior)
    {
        // Disabled components are never selected.
        if (lookAtBehavior.enabled) {
            this.lookThatGameObject = lookAtBehavior.gameObject; this.lookThat = lookAtBehavior;
        }
    }

    private void ClearLookThat()
    {
        this.lookThatGameObject = null; this.lookThat = null;
    }


}
