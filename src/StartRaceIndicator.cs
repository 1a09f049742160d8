/*
 * Race start indicator that stays hidden until every player is ready. It then appears at the
 * follow camera's position plus an offset, plays its animator at the configured speed and destroys
 * itself after intervalVisible seconds of real time.
 */
using UnityEngine;

public class StartRaceIndicator : MonoBehaviour
{
    public Animator animator;

    public Camera followCamera;

    public float intervalVisible = 3f;

    public float animatorSpeed = 1f;

    public Vector3 positionOffset = new Vector3();

    public float DEBUG_LevelDelay;

    private float _startTime_showingIndicator;

    void Awake()
    {
        GameEvents.instance.OnAllPlayersReady += OnAllPlayersReady;

        // The object is deactivated right after subscribing; the subscription stays in place while
        // it is inactive, and that is what lets the event show it again.
        this.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        GameEvents.instance.OnAllPlayersReady -= OnAllPlayersReady;
    }

    void SetupIntervals()
    {
        this.animator.speed = this.animatorSpeed;
    }

    void OnAllPlayersReady()
    {
        this.SetupIntervals();

        this.gameObject.transform.position = this.followCamera.gameObject.transform.position + this.positionOffset;
        this.gameObject.SetActive(true);

        // Real time is used so the countdown also runs when the game's time scale is paused; a
        // start time of zero means the indicator has not been shown yet.
        this._startTime_showingIndicator = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (_startTime_showingIndicator > 0)
        {
            if (Time.realtimeSinceStartup - _startTime_showingIndicator > this.intervalVisible)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private bool IsTimeToHide()
    {
        return (_startTime_showingIndicator > 0 && (Time.realtimeSinceStartup - _startTime_showingIndicator) > intervalVisible);
    }
}
