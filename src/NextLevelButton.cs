/*
 * On touch, advances to the next level when a level controller exists. It hides itself whenever it
 * is enabled in a demo level.
 */
using UnityEngine;

public class NextLevelButton:TouchablePhaseFiltered
{
	public override void TouchingFiltered(TouchInfo touch)
	{
		if(GameFlags.LevelController!=null){
			GameFlags.LevelController.ToNextLevel();
		}
	}
	
	void OnEnable()
	{
		//Nao pode acessar fases na demo
		if(GameFlags.LevelController!=null && GameFlags.LevelController.IsDemo){
			gameObject.SetActive(false);
		}
	}
}
