/*
 * Base class whose body2D defaults in Awake to the object's own Rigidbody2D unless one is already
 * assigned. ValidateExistsBody2D throws when there is no body.
 */
using UnityEngine;

public class MonoBehaviourPhysic2D : MonoBehaviour
{

    public Rigidbody2D body2D;

    protected virtual void Awake()
    {
        if (null == body2D)
        {
            body2D = gameObject.GetComponent<Rigidbody2D>();
        }
    }

    protected virtual void ValidateExistsBody2D()
    {
        if (body2D == null)
        {
            throw new UnityException("O objeto [" + this.gameObject.name + "] precisa de um RigidBody2D");
        }
    }

}
