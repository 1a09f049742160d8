/*
 * On touch, saves a finished level and then leaves. Demo levels go to the main menu; otherwise it
 * goes to the level's back scene if that scene exists, or else to DefaultLevel.
 */
using UnityEngine;

public class ExitButton:TouchablePhaseFiltered
{
    public string DefaultLevel = "MainMenus";

	public override void TouchingFiltered(TouchInfo touch)
	{
		if(GameFlags.levelFinished){
			GameFlags.LevelController.Save();
		}

        string backScene = GameRules.Names.GetBackSceneForLevel(Application.loadedLevelName);
        if (GameFlags.LevelController != null && GameFlags.LevelController.IsDemo) {
            SceneManager.LoadSceneUsingLoader(GameRules.MainMenuScene);
        } else if (SceneManager.CheckIfExists(backScene)) {
            SceneManager.LoadSceneUsingLoader(backScene);
        } else {
            SceneManager.LoadSceneUsingLoader(DefaultLevel);
        }
	}
}
