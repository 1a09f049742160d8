/*
 * Loads the scene only when Execute is called twice within minIntervalBetweenInteractions seconds
 * of real time.
 */
using UnityEngine;

public class ActionOpenSceneWithSkip : ActionOpenScene {
	
	private float lastInteractionTime;
	
	public float minIntervalBetweenInteractions = 0.5f;
	
	
	public override void Execute ()
	{
		// With 0.5, calls at 3.0 s and 3.3 s load the scene; calls 1 s apart do not.
		if (Time.realtimeSinceStartup - lastInteractionTime < minIntervalBetweenInteractions) {
			base.Execute ();
		}
		
		
		lastInteractionTime = Time.realtimeSinceStartup; //log the time
	}
	
}
