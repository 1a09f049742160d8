/*
 * On touch, saves the level if it has finished, then reloads the current scene.
 */
using UnityEngine;

public class TryAgainButton:TouchablePhaseFiltered
{
	public override void TouchingFiltered(TouchInfo touch)
	{
		if(GameFlags.levelFinished){
			GameFlags.LevelController.Save();
		}
		SceneManager.ReloadCurrentScene();
	}
}
