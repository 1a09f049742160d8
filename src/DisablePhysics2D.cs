/*
 * On Start, makes the cached Rigidbody2D kinematic and turns off this object's 2D colliders,
 * either every one of them or only the first, depending on multipleColliders.
 */
using UnityEngine;

public class DisablePhysics2D : MonoBehaviourPhysic2D {

    /// <summary>
    /// When this is false, only the Collider2D that GetComponent returns is disabled, and any other
    /// colliders stay active.
    /// </summary>
    public bool multipleColliders;

	// Use this for initialization
	void Start () {

        DisableRigidBody2D();

        DisableColliders2D();

	}

    void DisableRigidBody2D()
    {
        if (null != body2D)
        {
            // Forces and gravity stop moving a kinematic body.
            body2D.isKinematic = true;
        }
    }

    void DisableColliders2D()
    {
        if (multipleColliders)
        {
            var colliders = gameObject.GetComponents<Collider2D>();
            if (colliders != null)
            {
                foreach (var collider in colliders)
                {
                    collider.enabled = false;
                }
            }
        }
        else if (null != gameObject.GetComponent<Collider2D>())
        {
            gameObject.GetComponent<Collider2D>().enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {

    }
}
