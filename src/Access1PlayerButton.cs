using UnityEngine;

/// <summary>
/// Plays the optional click sound and goes to the chapters menu.
/// </summary>
public class Access1PlayerButton : TouchablePhaseFiltered {
	
	
	public override void TouchingFiltered (TouchInfo touch)
	{
		if(GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().Play();
		}
		
		SceneManager.LoadScene(GameRules.ChaptersMenuScene);
	}//fim do metodo
	

}//fim da classe
