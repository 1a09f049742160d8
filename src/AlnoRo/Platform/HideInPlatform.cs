/*
 * Disables this object's Renderer when the running platform is listed in OnlyIn. Objects without a
 * Renderer are left as they are.
 */
using UnityEngine;

namespace AlnoRo.Platform {
	public class HideInPlatform : InPlatformBase {

		override public void Execute()
		{
			Renderer renderer = gameObject.GetComponent<Renderer>();
			if (null != renderer){
				renderer.enabled = false;
			}
		}

	}
}
