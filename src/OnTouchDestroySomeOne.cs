/*
 * When touched, plays this object's AudioSource if it has one, then destroys every GameObject
 * listed in destroyList.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnTouchDestroySomeOne : OnTouchDoSomething
{
	public List<GameObject> destroyList = new List<GameObject>();

	protected override void OnTouchMe (RaycastHit hitInfo)
	{
		if (null != GetComponent<AudioSource>()) { // Se tem som nesse objeto
			GetComponent<AudioSource>().Play();
		}
		DestroyObjectsListed();
	}

	protected void DestroyObjectsListed ()
	{
		foreach(GameObject go in destroyList){
			Destroy(go);
		}
	}
}
