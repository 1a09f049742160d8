using UnityEngine;

/// <summary>
/// Tests for whether an object is a dynamic 2D physics body.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// True: O objeto não é 'static' e possui um Rigidbody2D com IsKinematic = false
    /// False: caso contrario
    /// </summary>
    public static bool IsDinamic2D(this GameObject gameObject)
    {
        Rigidbody2D body = null;
        return IsDinamic2D(gameObject, out body);
    }

    /// <summary>
    /// True: O objeto não é 'static' e possui um Rigidbody2D com IsKinematic = false
    /// False: caso contrario
    /// </summary>
    public static bool IsDinamic2D(this GameObject gameObject, out Rigidbody2D body2D)
    {
        // A static object always returns false with body2D null, even if it has a Rigidbody2D.
        bool returnValue = false;
        body2D = null;
        //Nao pode ser Static
        if (!gameObject.isStatic)
        {
            //Deve haver algm body2d
            body2D = gameObject.GetComponent<Rigidbody2D>();


            if (null != body2D)
            {
                // A kinematic body returns false but is still passed out through body2D.
                returnValue = !body2D.isKinematic;

            }
        }

        return returnValue;
    }
}
