/*
 * Action that, when both particle references are set, turns on emission and sets the animator's
 * autodestruct flag.
 */
using UnityEngine;

public class FireworksAction:ActionGeneric
{
	public ParticleEmitter particleEmitter;
	public ParticleAnimator particleAnimator;

	public FireworksAction()
	{

	}

	public override void Execute()
	{
		if(particleAnimator!=null && particleEmitter!=null) {
			particleAnimator.autodestruct=true;
			particleEmitter.emit=true;	
		}
	}

}
