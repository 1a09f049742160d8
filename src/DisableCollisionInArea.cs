/*
 * Stops physical objects inside this trigger from colliding with the bodies in noCollideWith. A
 * non-trigger, non-ignored object with a Rigidbody2D gets one distance joint per listed body on
 * first contact. Each joint has collision disabled and a huge max-only distance, so it turns off
 * the pair's collisions without pulling them together. The joints are kept per object and
 * destroyed when the object leaves.
 */
using UnityEngine;
using System.Collections.Generic;
using AlnoRo.Physics2D;

public class DisableCollisionInArea : MonoBehaviour
{
    /// <summary>
    /// At 1e8 units, the max-only joint does not limit motion at ordinary scene sizes.
    /// </summary>
    private const float distanceJointUsed = 100000000f;
    public List<Rigidbody2D> noCollideWith = new List<Rigidbody2D>();
    public List<GameObject> IgnoredObjects = new List<GameObject>();
    /// <summary>
    /// The joints made for each object, keyed by its GameObject; objects that got no joints are not
    /// stored.
    /// </summary>
    private Dictionary<GameObject, List<DistanceJoint2D>> objectsInArea = new Dictionary<GameObject, List<DistanceJoint2D>>();

	void Start ()
	{

	}

    void OnTriggerEnter2D(Collider2D other)
    {
        ProcessObjectInArea(other);        
    }

    /// <summary>
    /// Also runs on stay; the ContainsKey check keeps repeated calls from adding duplicate joints.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        ProcessObjectInArea(other);
    }

    private void ProcessObjectInArea(Collider2D other)
    {
		if(other.isTrigger == true)
		{
			return;
		}
        if (IgnoredObjects.Contains(other.gameObject))
        {
            return;
        }
        if (!objectsInArea.ContainsKey(other.gameObject))
        {
            Rigidbody2D current = other.gameObject.GetComponent<Rigidbody2D>();
            if(null != current)
            {
                List<DistanceJoint2D> createdJoints = new List<DistanceJoint2D>();
                foreach (Rigidbody2D body in noCollideWith)
                {
                    DistanceJoint2D newJoint = JointCreator.CreateDistanceJoint(other.gameObject);
                    newJoint.connectedBody = body;
                    newJoint.distance = distanceJointUsed;
                    newJoint.maxDistanceOnly = true;
                    newJoint.enableCollision = false;
                    newJoint.enabled = true;
                    createdJoints.Add(newJoint);
                }
                // With an empty noCollideWith nothing is stored, so the object is processed again
                // on every stay but still gets no joints.
                if (createdJoints.Count > 0)
                {
                    objectsInArea.Add(other.gameObject, createdJoints);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
		if(other.isTrigger == true)
		{
			return;
		}
		
        if (IgnoredObjects.Contains(other.gameObject))
        {
            return;
        }
        
        if (objectsInArea.ContainsKey(other.gameObject))
        {
            List<DistanceJoint2D> createdJoints = objectsInArea[other.gameObject];
            foreach (DistanceJoint2D joint in createdJoints)
            {
                Destroy(joint);
            }
            createdJoints.Clear();
            objectsInArea.Remove(other.gameObject);
        }
    }
}
