/*
 * Animates local scale from fromScale to toScale over `interval` seconds, starting
 * waitToStart_used seconds after the timer starts, then disables itself. The timer restarts on
 * enable or through ResetInterval. ResetWaitTime restores the delay from waitToStart_OnReset.
 * SetMinTimeVisible moves the start time back so at least the requested time counts as already
 * elapsed.
 */
using UnityEngine;

public class ScaleUpdater : MonoBehaviour {

    public string Observacoes = string.Empty;

    public Vector3 fromScale = new Vector3(1, 1, 1);
    public Vector3 toScale = new Vector3(0, 0, 0);

    public float waitToStart_OnReset = 3;

    public float waitToStart_used = 3;

    public float interval = 1f;

    float startTime;
    float currentInterval;

    public void ResetWaitTime() {
        waitToStart_used = waitToStart_OnReset;
    }

    public void ResetInterval() {
        startTime = Time.realtimeSinceStartup;
    }

    public void SetMinTimeVisible(float minIntervalRequest) {
        // Example: with 0.5 s elapsed and a request of 2, startTime moves so the elapsed time
        // reads 2. If more time has already passed, nothing changes.
        if (Time.realtimeSinceStartup - startTime < minIntervalRequest) {
            // joga lá pra traz
            startTime = Time.realtimeSinceStartup - minIntervalRequest;
        }
    }

    void OnEnable() {
        ResetInterval();
    }

	void Update () {
        currentInterval = Time.realtimeSinceStartup - startTime;

        if (currentInterval > waitToStart_used) {

            // Example: with a wait of 3, an interval of 1 and 3.25 s elapsed, the factor is 0.25,
            // so the scale is a quarter of the way to toScale.
            float factor = ((currentInterval - waitToStart_used) / interval);

            if (factor < 1) {

                Vector3 lerp = Vector3.Lerp(fromScale, toScale, factor);

                this.gameObject.transform.localScale = lerp;

            } else {
                // The scale snaps exactly to toScale because the factor can overshoot. An interval
                // of 0 gives an infinite factor and lands here at once. The disable holds until
                // the component is re-enabled, which restarts the timer.
                this.gameObject.transform.localScale = toScale;
                this.enabled = false;
            }
        }
	}
}
