/*
 * Relays 2D trigger enter, stay and exit events from this object to an ISensorObserver. Start
 * throws, naming the object, if no observer is assigned.
 */
using UnityEngine;

public class Sensor : MonoBehaviour
{
	public ISensorObserver observer;
	void Start ()
	{
		if (null == observer) {
			throw new UnityException("Setar o [observer] da classe [Sensor] no objeto ["+gameObject.name+"]");
		}
	}

	/// <summary>
	/// The handlers do not check observer themselves; they rely on the check made in Start.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		observer.OnTriggerEnter2D (other);
	}

	void OnTriggerStay2D(Collider2D other){
		observer.OnTriggerStay2D (other);
	}

	void OnTriggerExit2D(Collider2D other){
		observer.OnTriggerExit2D (other);
	}

}
