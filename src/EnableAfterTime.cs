using UnityEngine;

public class EnableAfterTime : TimerBaseBehavior
{
    /// <summary>
    /// amount of time to wait before enable / disable the objects
    /// </summary>
    public float interval = 1f;

    public System.Collections.Generic.List<GameObject> objects = new System.Collections.Generic.List<GameObject>();

    public System.Collections.Generic.List<Behaviour> behaviors = new System.Collections.Generic.List<Behaviour>();


    // disable gameObjects on start
    protected override void OnEnable()
    {
        // Base records the enable time before the objects are hidden, so the interval is counted
        // from this enable.
        base.OnEnable();
        // flag to disable
        this.SetObjectsActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Uses real time, so it keeps counting while timeScale is 0; for example interval 1
        // enables the objects just after one second.
        if (TimeSinceOnEnable > this.interval)
        {
            // enable objects            
            this.SetObjectsActive(true);

            // disable this script
            enabled = false;
        }
    }

    /// <summary>
    /// Active or desable all objects
    /// </summary>
    void SetObjectsActive(bool _active)
    {
        foreach (GameObject go in this.objects)
        {
            // Null entries are skipped, so empty list slots are allowed.
            if (null != go)
            {
                go.SetActive(_active);
            }
        }

        // enable scripts
        foreach (Behaviour script in this.behaviors)
        {
            if (null != script)
            {
                script.enabled = _active;
            }
        }
    }



}
