/*
 * Forwards this object's 2D collision enter, stay and exit callbacks to every registered listener.
 * It passes itself along, so one listener can tell several notifiers apart. Listeners are only
 * ever added, and a listener added twice is called twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class Collision2DNotifier : MonoBehaviour 
{
    /// <summary>
    /// Kept in registration order, which is also the call order.
    /// </summary>
    private List<IOnCollision2DListener> listeners = new List<IOnCollision2DListener>();
    
    public void AddCollision2DListener(IOnCollision2DListener listener)
    {
        this.listeners.Add(listener);
    }
    
    #region Calling by parent
    void OnCollisionEnter2D(Collision2D collision)
    {
        foreach (IOnCollision2DListener listener in listeners)
        {
            listener.OnCollisionEnter2D_forThat(this,collision);
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        foreach (IOnCollision2DListener listener in listeners)
        {
            listener.OnCollisionStay2D_forThat(this,collision);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        foreach (IOnCollision2DListener listener in listeners)
        {
            listener.OnCollisionExit2D_forThat(this,collision);
        }
    }
    #endregion
}
