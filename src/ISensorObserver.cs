/*
 * Abstract receiver for 2D trigger enter, stay and exit events, which Sensor forwards from its own
 * collider.
 */
using UnityEngine;

public abstract class ISensorObserver : MonoBehaviourPhysic2D
{
	abstract public void OnTriggerEnter2D(Collider2D other);
	abstract public void OnTriggerStay2D(Collider2D other);
	abstract public void OnTriggerExit2D(Collider2D other);
	
}
