/*
 * Keeps track of which 2D rigidbodies are inside this object's trigger, so subclasses can act on
 * them when Execute runs. Bodies are added on trigger entry and removed on exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ActionWithObjectsInArea : ActionGeneric {

    protected HashSet<Rigidbody2D> inAreaBodies = new HashSet<Rigidbody2D>();


    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        // Only the entering collider's own GameObject is checked, so a collider without its own
        // Rigidbody2D is ignored.
        Rigidbody2D body = otherCollider.gameObject.GetComponent<Rigidbody2D>();

        if (null != body)
        {
            if (!inAreaBodies.Contains(body))
            {
                inAreaBodies.Add(body);
            }
        }
    }

    void OnTriggerExit2D(Collider2D otherCollider)
    {

        Rigidbody2D body = otherCollider.gameObject.GetComponent<Rigidbody2D>();

        if (null != body)
        {
            if (inAreaBodies.Contains(body))
            {
                inAreaBodies.Remove(body);
            }
        }
    }

}
