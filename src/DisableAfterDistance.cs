/*
 * Once the object is more than afterMove world units from where it was last enabled, disables
 * every listed behaviour and then itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableAfterDistance : MonoBehaviour {

    public float afterMove = 1;

    private Vector3 startPosition = new Vector3();
    public float currentDistance = 0f;
    public List<MonoBehaviour> disableBehaviors = new List<MonoBehaviour>();

    void OnEnable()
    {
        this.startPosition = base.gameObject.transform.position;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        this.currentDistance = (this.startPosition - base.gameObject.transform.position).magnitude;
        // Straight-line distance from the start, so a path that wanders and comes back does not
        // count.
        if (this.currentDistance > this.afterMove)
        {
            foreach (MonoBehaviour m in this.disableBehaviors)
            {
                m.enabled = false;
            }
            this.enabled = false;
        }
	
	}
}
