/*
 * Flying behaviour for a Rigidbody2D. At each flap, timed in real time, it pushes the body
 * horizontally toward a target X and vertically into an altitude band around the target. It also
 * sets the flap rate, animator speed and flap audio pitch. The target is either a followed
 * GameObject plus an offset, optionally rotating with it, or a fixed position. SetTarget,
 * SetNoTarget and SetTargetPosition switch between these. RecalcularFaixasDeAltitude turns the
 * relative bands into world heights. All distances are measured from passaroPatas, not from this
 * transform.
 */
using System;
using UnityEngine;

public class Voar : MonoBehaviourPhysic2D
{
    #region Inits Public Values

    public const float DIRECTION_LEFT = -1f;
    public const float DIRECTION_STAY = 0f;
    public const float DIRECTION_RIGHT = 1f;

    public bool debugMessages = false;

    public Animator animator;

    public float flyForce;

    public float flyForceHorizontal
    {
        get
        {
            // Example: flyForce 100 with factor 0.1 gives a horizontal push of 10 per flap.
            return flyForce * flyForceHorizontalFactor;
        }
    }

    public float flyForceHorizontalExtra
    {
        get
        {
            return flyForceHorizontal * 1.4f;
        }
    }

    public float flyForceHorizontalFactor = 0.1f;

    public GameObject passaroPatas;
    public GameObject target;
    public Rigidbody2D targetBody2D;

    [Serializable]
    public class FlapForceFactor
    {
        public float Keep = 1.0f;
        public float GoDown = 0.8f;
        public float GoUp = 1.2f;
        public float ReduceVelocityUp = -1.5f;
        public float ReduceVelocityDown = 1.5f;
        public float LandNow = 0.5f;
    }

    public FlapForceFactor factorsForceY = new FlapForceFactor();

    [Serializable]
    public class FlapIntervals
    {
        public float Down = 0.265f;
        public float KeepDown = 0.245f;
        public float KeepUp = 0.25f;
        public float Up = 0.23f;
    }

    public FlapIntervals flapIntervals = new FlapIntervals();

    /// <summary>
    /// Offset from the followed object. It is in the object's local space when rotationalPosition
    /// is true, and otherwise added along world axes.
    /// </summary>
    private UnityEngine.Vector2 targetOffset = new UnityEngine.Vector2(0f, 0f);
    [HideInInspector]
    public bool useTargetOffSet = true;
    [HideInInspector]
    public UnityEngine.Vector2 targetPos = new UnityEngine.Vector2(0f, 0f);

    [Serializable]
    public class FaixasDeAltitude
    {
        public float max = 0f;
        public float desiredMax = 0f;
        public float desiredMin = 0f;
        public float min = 0f;
    }

    public FaixasDeAltitude altitudesRelativas = new FaixasDeAltitude();
    public FaixasDeAltitude currentAltitudes = new FaixasDeAltitude();

    private bool rotationalPosition = false;

    [Serializable]
    public class AnimationSpeedValues
    {
        public float Up = 1.4f;
        public float Keep = 1.0f;
        public float Down = 0.7f;
    };

    public AnimationSpeedValues animationSpeed = new AnimationSpeedValues();

    public AudioSource flapsAudio;

    public float flapAudioPitchMin = 0.8f;
    public float flapAudioPitchMax = 1.1f;
    #endregion

    public float maxVelocityX = 7.5f;
    public float minVelocityX = 0.5f; // desacelerando

    public float maxVelocityY = 5.0f;

    private UnityEngine.Vector2 flyForceVector = new UnityEngine.Vector2(0f, 0f);

    #region Vars de Loop para optimização

    private float timeLastFlap;
    private float dst_x;
    private float dst_y;
    private float targetX;
    private float targetY;

    private UnityEngine.Vector2 _horizontalForce = new UnityEngine.Vector2(0f, 0f);
    private UnityEngine.Vector2 _setVelocity = new UnityEngine.Vector2(0f, 0f);
    private UnityEngine.Vector2 _verticalForce = new UnityEngine.Vector2(0f, 0f);

    #endregion

    public float targetVelocityX;
    public float relativeVelocityX;
    public float relativeVelocityX_ideal;

    private float currentMaxRelativeVelocityX;
    private float currentVelocityFactor;

    public float dstFactor;

    private float _velocityX_absolut;

    private float _currentVelocityY;

    public float currentFlapInterval = 0.25f;

    protected override void Awake()
    {
        base.Awake();

        // Thrown in Awake, so a missing body fails when the object loads rather than on the first
        // flap.
        if (body2D == null)
        {
            throw new UnityException("O comportamento [VOAR] precisa de um corpo2D");
        }
    }

    void OnEnable()
    {
        // Restarts the flap clock, so the first flap comes one Up interval after enabling.
        SetLastFlapTime();
        currentFlapInterval = flapIntervals.Up;

        body2D.gravityScale = 1;
        // Stops the body from rotating under the flap forces.
        body2D.fixedAngle = true;

        // With no target and targetPos still at the origin, the bird holds the spot where it was
        // enabled. An intended target of exactly (0,0) is treated the same way.
        if (target == null && targetPos.x == 0 && targetPos.y == 0)
        {
            targetPos = gameObject.transform.position;
        }

        // Bands are computed here so the first flap already has world heights.
        RecalcularFaixasDeAltitude();

        if (null != flapsAudio)
        {
            if (!flapsAudio.isPlaying)
            {
                flapsAudio.Play();
            }
        }
    }

    void OnDisable()
    {
        // Restores the normal animator speed that AddVerticalForce changes on each flap.
        animator.speed = 1;
        if (null != flapsAudio)
        {
            flapsAudio.Stop();
        }
    }

    /// <summary>
    /// Above relativeVelocityX_ideal plus this margin, braking uses brakeFactorForceInHighSpeed
    /// instead of the low-speed factor.
    /// </summary>
    public float relativeVelocityX_high_diff = 4;
    public float adjustVelocityUnderRelativeVelocity = 1;
    public float brakeFactorForceInLowSpeed = 1f;
    public float brakeFactorForceInHighSpeed = 1.5f;

    public string ALVOPARA = string.Empty;

    private void SetLastFlapTime()
    {
        timeLastFlap = Time.realtimeSinceStartup;
    }

    private bool IsTimeToFlap()
    {
        // Flap timing uses real time. Update separately skips flapping whenever timeScale is below
        // 1.
        return Time.realtimeSinceStartup - timeLastFlap > currentFlapInterval;
    }

    public void SetNoTarget()
    {
        // Horizontal steering falls back to targetPos. The altitude bands keep the values last
        // computed for the old target until SetTargetPosition or OnEnable recomputes them.
        target = null;
        targetBody2D = null;

        targetOffset = new UnityEngine.Vector2(0, 0);
    }

    public void SetTarget(GameObject _target, Vector2 _targetOffset, bool _rotationalPosition)
    {
        target = _target;
        // The target needs a Rigidbody2D, because AddHorizontalForce reads its velocity on every
        // flap.
        targetBody2D = _target.GetComponent<Rigidbody2D>();
        targetOffset = _targetOffset;
        // Bands are not recomputed here; the next flap does it because a target is now set.
        rotationalPosition = _rotationalPosition;
    }

    public void SetTargetPosition(Vector2 position)
    {
        target = null;
        targetBody2D = null;
        targetPos = position;

        RecalcularFaixasDeAltitude();
    }

    private void RecalcularFaixasDeAltitude()
    {
        float middle = 0;

        if (target != null)
        {
            if (useTargetOffSet)
            {
                if (rotationalPosition)
                {
                    // The offset turns with the target. For example, (0,2) on a target rotated 90
                    // degrees lands 2 units to its side. Only the Y of the result is used.
                    middle = target.transform.TransformPoint(targetOffset).y;
                }
                else
                {
                    middle = target.transform.position.y + targetOffset.y;
                }
            }
            else
            {
                // useTargetOffSet affects only the altitude bands. Horizontal steering and
                // GetWorldTargetPosition always apply the offset.
                middle = target.transform.position.y;
            }
        }
        else
        {
            middle = targetPos.y;
        }

        // Example: a target at Y 3 with a relative max of 2 gives a world max of 5.
        currentAltitudes.max = middle + altitudesRelativas.max;
        currentAltitudes.min = middle + altitudesRelativas.min;
        currentAltitudes.desiredMin = middle + altitudesRelativas.desiredMin;
        currentAltitudes.desiredMax = middle + altitudesRelativas.desiredMax;
    }

    public Vector3 GetWorldTargetPosition()
    {
        if (target != null)
        {
            if (rotationalPosition)
            {
                return target.transform.TransformPoint(targetOffset);
            }
            else
            {
                return target.transform.position + new Vector3(targetOffset.x, targetOffset.y, 0);
            }
        }
        else
        {
            return new Vector3(targetPos.x, targetPos.y, 0);
        }
    }

    private void AddHorizontalForce()
    {
        if (target != null)
        {
            if (rotationalPosition)
            {
                targetX = target.transform.TransformPoint(targetOffset).x;
            }
            else
            {
                targetX = target.transform.position.x + targetOffset.x;
            }

            // Control works on speed relative to the target, so a moving target's speed is added
            // back when the velocity is set directly.
            targetVelocityX = targetBody2D.velocity.x;
        }
        else
        {
            targetX = targetPos.x;
            targetVelocityX = 0;
        }

        // Positive when the bird is to the right of the target.
        dst_x = passaroPatas.transform.position.x - targetX;

        relativeVelocityX = body2D.velocity.x - targetVelocityX;

        dstFactor = MyMath.InverseLerpMayBeNegative(0.0f, this.maxDst_x, dst_x);

        relativeVelocityX_ideal = MyMath.LerpMayBeNegative(minVelocityX, maxVelocityX, -dstFactor);

        // The force points toward the target: negative X when the bird is to the right. At dst_x
        // exactly 0 it points right and the right-side branch below runs.
        _horizontalForce.x = flyForceHorizontal * (dst_x > 0 ? -1 : +1);

        // Bird left of the target. It speeds up rightward while its relative speed is at or below
        // the ideal and its world speed is under maxVelocityX. When faster, it either snaps to the
        // ideal speed or brakes with the reversed force.
        if (dst_x < 0)
        {
            if (relativeVelocityX <= relativeVelocityX_ideal)
            {
                if (body2D.velocity.x < maxVelocityX)
                {
                    body2D.AddForce(_horizontalForce);
                }
            }
            else
            {
                _velocityX_absolut = Mathf.Abs(relativeVelocityX);

                // Example: with a threshold of 1, a relative speed of 0.8 is replaced by the ideal
                // relative speed plus the target's speed. The vertical speed is kept.
                if (_velocityX_absolut <= adjustVelocityUnderRelativeVelocity)
                {
                    _setVelocity = body2D.velocity;
                    _setVelocity.x = relativeVelocityX_ideal + targetVelocityX;
                    body2D.velocity = _setVelocity;

                    DebugLog("[APLICOU: VELOCIDADE IDEAL]");
                }
                else
                {
                    // Compares the absolute relative speed with the ideal. Example: with an ideal
                    // of 3 and a high diff of 4, speeds above 7 get the stronger brake.
                    if (_velocityX_absolut > relativeVelocityX_ideal + relativeVelocityX_high_diff)
                    {
                        body2D.AddForce(_horizontalForce * -brakeFactorForceInHighSpeed);

                        DebugLog("[FREOU FORTE]");
                    }
                    else
                    {
                        body2D.AddForce(_horizontalForce * -brakeFactorForceInLowSpeed);

                        DebugLog("[FREOU]");
                    }
                }
            }
        }
        else
        {
            // Mirror of the branch above for a bird on the target's right or level with it.
            // Pushing left is capped at a world speed of -maxVelocityX.
            if (relativeVelocityX >= relativeVelocityX_ideal)
            {
                if (body2D.velocity.x > -maxVelocityX)
                {
                    body2D.AddForce(_horizontalForce);
                }
            }
            else
            {
                _velocityX_absolut = Mathf.Abs(relativeVelocityX);

                if (_velocityX_absolut <= adjustVelocityUnderRelativeVelocity)
                {
                    _setVelocity = body2D.velocity;
                    _setVelocity.x = relativeVelocityX_ideal + targetVelocityX;
                    body2D.velocity = _setVelocity;

                    DebugLog("[APLICOU: VELOCIDADE IDEAL]");
                }
                else
                {
                    if (_velocityX_absolut > relativeVelocityX_ideal + relativeVelocityX_high_diff)
                    {
                        body2D.AddForce(_horizontalForce * -brakeFactorForceInHighSpeed);

                        DebugLog("[FREOU FORTE]");
                    }
                    else
                    {
                        body2D.AddForce(_horizontalForce * -brakeFactorForceInLowSpeed);

                        DebugLog("[FREOU]");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Distance handed to MyMath as the end of the range when scaling dst_x into dstFactor.
    /// </summary>
    public float maxDst_x = 10;

    void Update()
    {
        // A slowed or paused timeScale stops all flapping, because the flap timer runs on real
        // time and would keep firing.
        if (Time.timeScale < 1)
            return;

        if (IsTimeToFlap())
        {
            SetLastFlapTime();

            if (target != null)
            {
                // Only a followed object can move, so the bands for a fixed position are not
                // recomputed here.
                RecalcularFaixasDeAltitude();
            }

            // Horizontal must run first: it sets targetX, which AddVerticalForce reuses for dst_x.
            AddHorizontalForce();
            AddVerticalForce();

            // Pitch follows the animator speed that AddVerticalForce has just set.
            UpdateAudioFlaps();
        }
    }

    private void UpdateAudioFlaps()
    {
        if (null != flapsAudio)
        {
            // Example with the defaults: Up speed 1.4 gives pitch 1.1, Down 0.7 gives 0.8, and
            // Keep 1.0 gives 1.
            if (animator.speed > 1)
                flapsAudio.pitch = flapAudioPitchMax;
            else if (animator.speed < 1)
                flapsAudio.pitch = flapAudioPitchMin;
            else
                flapsAudio.pitch = 1;
        }
    }

    private void AddVerticalForce()
    {
        _currentVelocityY = body2D.velocity.y;

        targetY = GetWorldTargetPosition().y;
        dst_x = passaroPatas.transform.position.x - targetX;
        dst_y = passaroPatas.transform.position.y - targetY;

        // The landing case takes priority over the others. Within 0.3 horizontally and 0 to 2
        // above the target, the push is cut to LandNow times flyForce.
        if (Mathf.Abs(dst_x) < 0.3f && dst_y > 0 && dst_y < 2)
        {
            _verticalForce.y = factorsForceY.LandNow * flyForce;
        }
        else
        if (_currentVelocityY < -maxVelocityY)
        {
            // Speed limits come next. These cases, like landing, leave the flap interval and
            // animator speed as they were.
            _verticalForce.y = factorsForceY.ReduceVelocityDown * flyForce;
        }
        else
        if (_currentVelocityY > maxVelocityY)
        {
            _verticalForce.y = factorsForceY.ReduceVelocityUp * flyForce;
        }
        else if (passaroPatas.transform.position.y > currentAltitudes.max)
        {
            // Above max and above desiredMax both push with GoDown. Above max the flapping is
            // slower (Down interval) and the animation plays at Down speed.
            _verticalForce.y = factorsForceY.GoDown * flyForce;
            currentFlapInterval = flapIntervals.Down;
            animator.speed = animationSpeed.Down;
        }
        else if (passaroPatas.transform.position.y > currentAltitudes.desiredMax)
        {
            _verticalForce.y = factorsForceY.GoDown * flyForce;
            currentFlapInterval = flapIntervals.KeepDown;
            animator.speed = animationSpeed.Keep;
        }
        else if (passaroPatas.transform.position.y > currentAltitudes.desiredMin)
        {
            _verticalForce.y = factorsForceY.Keep * flyForce;
            currentFlapInterval = flapIntervals.KeepUp;
            animator.speed = animationSpeed.Keep;
        }
        else if (body2D.velocity.y < 0)
        {
            _verticalForce.y = factorsForceY.GoUp * flyForce;
            currentFlapInterval = flapIntervals.Up;
            animator.speed = animationSpeed.Up;
        }
        else
        {
            _verticalForce.y = factorsForceY.Keep * flyForce;
            currentFlapInterval = flapIntervals.Up;
            animator.speed = animationSpeed.Up;
        }

        // AddForce in its default mode acts over one physics step, so the push per flap depends on
        // the fixed timestep, not on the flap interval.
        body2D.AddForce(_verticalForce);
    }

    private void DebugLog(string msg)
    {
        if (debugMessages)
            Debug.Log(msg);
    }
}
