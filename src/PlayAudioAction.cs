/*
 * Action that plays the chosen audio source, skipping it when none is set.
 */
using UnityEngine;


public class PlayAudioAction : ActionGeneric {

	public AudioSource selectedAudio;
	
	
	public override void Execute ()
	{
		if(selectedAudio != null) {
			
			selectedAudio.Play ();
		}
	}
	
}
