using UnityEngine;

public class DisableOnPlay : MonoBehaviour
{
    private float startPlayTime;

    public float delay;

    /// <summary>
    /// Flag to turn on the gameObject before delay, and off the gameObject after delay
    /// </summary>
    public bool enableBeforeDelay = true;

    // Use this for initialization
    void Start()
    {
        GameEvents.instance.OnStartPlay += OnStartPlay;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnStartPlay -= OnStartPlay;
    }

    public void OnStartPlay()
    {
        // startPlayTime stays 0 until play starts, and Update does nothing before that.
        startPlayTime = Time.realtimeSinceStartup;
        // Shows the object during the delay only when a positive delay is set and
        // enableBeforeDelay is true.
        if (delay > 0 && enableBeforeDelay)
        {
            gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (startPlayTime > 0 && Time.realtimeSinceStartup - startPlayTime > delay)
        {
            // The script is disabled first so the hide happens once; for example delay 2 hides it
            // about 2 real seconds after play.
            enabled = false;
            gameObject.SetActive(false);
        }
    }


}
