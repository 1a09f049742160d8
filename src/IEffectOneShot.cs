using UnityEngine;



public abstract class IEffectOneShot : MonoBehaviour
{
    /// <summary>
    /// The idea is: hit this function and the object will start fly
    /// </summary>
    public abstract void Shoot();

    /// <summary>
    /// Sets where the effect appears; call before Shoot.
    /// </summary>
    public abstract void SetPosition(Vector3 newPosition);

}
