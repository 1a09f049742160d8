/*
 * Continue button that, in Awake, asks KeepPlaying which level to resume and then either hides its
 * own GameObject or writes that level's chapter and number into two TextMeshes. When another
 * component calls Execute, calls closer together than touchInterval are dropped. Otherwise the
 * stored level's scene is loaded through the loader, but only if SceneManager reports that it can
 * be loaded.
 */
using UnityEngine;
using TelleVia.Rules;

public class ContinuePlayingAction : ActionGeneric {
	/// <summary>
	/// Real time of the last accepted Execute; because it starts at 0, a call within touchInterval
	/// seconds of startup is also ignored.
	/// </summary>
	public float lastTouchTime = 0;
	// Public
	public TextMesh textShowChapter;
	public TextMesh textShowLevel;
	public bool disableTouchAfterTouch = true;
	public float touchInterval = 0.5f; // no caso de el.android as vezes fica dois cliques numa coisa so
	
	private AudioSource audioEffectButton;
    private KeepPlaying.KeepPlayingResult keepPlayingDetails = null;

    private void Awake()
    {
        this.CheckDetailsToContinuePlaying();
    }

    void CheckDetailsToContinuePlaying()
    {
        this.keepPlayingDetails = KeepPlaying.GetDetailsToContinuePlaying();

        // The button is hidden when there is nothing to resume, or when the details ask for the
        // levels menu instead; DoContinue checks the same conditions again before loading.
        if (this.keepPlayingDetails == null ||
            this.keepPlayingDetails.selectedLevelToPlay == null || 
            this.keepPlayingDetails.showMenuLevelsFor)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.ShowLevelInTextMesh();
        }
    }

    void ShowLevelInTextMesh()
    {
        if (null != this.textShowChapter && null != this.textShowLevel)
        {
            this.textShowChapter.text = string.Empty;
            this.textShowLevel.text = string.Empty;

            // Exibir no textMesh
            this.textShowChapter.text = this.keepPlayingDetails.selectedLevelToPlay.chapterID.ToString();

            // Special levels show this number through NumberToRoman; all others show plain digits.
            int levelNumber = GameRules.Levels.GetLevelNumber(this.keepPlayingDetails.selectedLevelToPlay);

            if (GameRules.Levels.IsSpecialLevel(this.keepPlayingDetails.selectedLevelToPlay.levelID))
                this.textShowLevel.text = GameRules.Levels.NumberToRoman(levelNumber);
            else
                this.textShowLevel.text = levelNumber.ToString();
        }
    }
	
	// Execution triggered by other (touchGroupLevel2 by example)
	public override void Execute()
	{
		// Proteger contra touch duplo e o tempo entre touch tambem
		if(Time.realtimeSinceStartup - lastTouchTime < touchInterval)
		{
            // Uses real time, so the guard is unaffected by Time.timeScale. For example, with
            // touchInterval 0.5 a second call 0.3 s after the first is dropped and does not move
            // lastTouchTime.
            GameData.Tracer.Write ("ContinueButton - DoubleTouch Ignored");
			return;
		}
		

        GameData.Tracer.Write("ContinueButton - Touch");
		
		
		// Save
		lastTouchTime = Time.realtimeSinceStartup;
		
		// effect
		if(null != audioEffectButton)
			audioEffectButton.Play();
		
		Debug.Log ("PLAY: DO CONTINUE");
		this.DoContinue();
		
		
	}//fim do metodo
	
    void DoContinue()
    {
        GameData.Tracer.Write("ContinueButton - DoContinue()");

        if (this.keepPlayingDetails != null)
        {
            if (!this.keepPlayingDetails.showMenuLevelsFor)
            {
                if (this.keepPlayingDetails.selectedLevelToPlay != null)
                {
                    var levelName = GameRules.Names.GetLevelName(this.keepPlayingDetails.selectedLevelToPlay);

                    // If the scene cannot be loaded, nothing happens.
                    if (SceneManager.CanLoad(levelName))
                    {
                        GameData.Tracer.Write("ContinueButton - DoContinue - Abrindo: " + levelName);

                        SceneManager.LoadSceneUsingLoader(levelName);

                        return;
                    }
                }
            }
        }
    }
}//fim da classe
