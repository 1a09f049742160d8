/*
 * Sets this object's world rotation to the given Euler angles at Awake, when the platform is
 * listed in OnlyIn.
 */
using UnityEngine;

namespace AlnoRo.Platform {
	public class RotateInPlatform : InPlatformBase {
		public Vector3 eulerAngles = new Vector3(0f, 0f, 0f);


		override public void Execute()
		{
			gameObject.transform.eulerAngles = eulerAngles;
		}
	}
}
