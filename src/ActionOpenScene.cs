/*
 * Action that loads the scene named by levelName, replacing the current one.
 */
using UnityEngine;


public class ActionOpenScene : ActionGeneric {

	public string levelName = string.Empty;
	
	public override void Execute ()
	{
		SceneManager.LoadScene(levelName);
	}
	
}
