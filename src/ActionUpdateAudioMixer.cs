/*
 * Action that writes each listed name/value pair to the mixer's exposed float parameters; without
 * a mixer, nothing happens.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Audio;


public class ActionUpdateAudioMixer : ActionGeneric {

	public AudioMixer mixer;
	public List<ParameterValuePair> parameters = new List<ParameterValuePair>();
	
	public override void Execute ()
	{		
		if(mixer != null) {
			foreach (ParameterValuePair param in parameters) {
				mixer.SetFloat(param.Name, param.Value);
			}
		}
	}
	
		/// <summary>
		/// Serializable so the pairs can be edited as a list in the inspector.
		/// </summary>
		[Serializable]
	public class ParameterValuePair
	{
		public float Value;
		public string Name = string.Empty;
	}
	
}
