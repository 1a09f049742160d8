/*
 * This base runs Execute once, at Awake, and only when the current runtime platform appears in
 * OnlyIn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AlnoRo.Platform {
	public abstract class InPlatformBase : ActionGeneric {
		public List<UnityEngine.RuntimePlatform> OnlyIn = new List<UnityEngine.RuntimePlatform>();

		protected virtual void Awake () {
			if (IsSelectedPlatform()){
				Execute();
			}
		}

		/// <summary>
		/// An empty OnlyIn list matches no platform, so Execute never runs.
		/// </summary>
		protected bool IsSelectedPlatform(){
			return OnlyIn.Contains(Application.platform);
		}
		
	}
}
