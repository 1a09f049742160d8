using UnityEngine;

/// <summary>
/// this behavior help you to count seconds since start
/// </summary>
public abstract class TimerBaseBehavior : MonoBehaviour
{
    /// <summary>
    /// All three times are real time, so they are unaffected by timeScale and pauses.
    /// </summary>
    private float awakeTime, startTime, onEnableTime;

    protected virtual void Awake()
    {
        this.awakeTime = Time.realtimeSinceStartup;
    }
    protected virtual void Start()
    {
        this.startTime = Time.realtimeSinceStartup;
    }

    protected virtual void OnEnable()
    {
        this.onEnableTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Returns an amount in seconds since Awake
    /// </summary>
    public float TimeSinceAwake
    {
        get
        {
            return Time.realtimeSinceStartup - awakeTime;
        }
    }

    /// <summary>
    /// Returns an amount in seconds since OnEnable
    /// </summary>
    public float TimeSinceOnEnable
    {
        // Overrides must call base.OnEnable, or this value counts from zero since startup.
        get { return Time.realtimeSinceStartup - onEnableTime; }
    }

    /// <summary>
    /// Returns an amount in seconds since Start()
    /// </summary>
    public float TimeSinceStart
    {
        get
        {
            return Time.realtimeSinceStartup - startTime;
        }
    }
}
