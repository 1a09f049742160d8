/*
 * Runs the splash scene as a timed sequence. Awake fetches the main account. Update then measures
 * real time from its first frame and runs Step1, Step2 and FinalStep as their thresholds pass.
 * Step1 sets up the screen and activates objects. Step2 loads saved data, merges pending level
 * scores, sets the frame rate and enables behaviours. FinalStep loads the main menu. Because the
 * checks form an else-if chain, at most one step runs per frame, and the flags keep Step1 and
 * Step2 to a single run each.
 */
using System.Collections.Generic;

using UnityEngine;

using AlnoRo.Screen;

public class SplashLogic : MonoBehaviour
{
    [Tooltip("PARA DEBUG")]
    public bool step1Executed;

    [Tooltip("PARA DEBUG")]
    public bool step2Executed;

    private float starttime;

    [Tooltip("Tempo total até o Splash chamar o menu principal do game")]
    public float splashTotalTime = 3.5f;
    [Tooltip("Tempo total para iniciar o primeiro passo")]
    public float step1Time = 0.5f;
    [Tooltip("Tempo até começar a carregar operações do segundo passo")]
    public float step2Time = 1f;

    [Tooltip("Se deve star o FrameRate conforme configurações do game")]
    public bool setFPS = true;

    [Tooltip("Objetos que serao ativados no PRIMEIRO Passo")]
    public List<GameObject> step1ActivateObjects = new List<GameObject>();

    [Tooltip("Behaviors que serão habilitados no Segundo Passo")]
    public List<MonoBehaviour> step2EnableBehaviors = new List<MonoBehaviour>();

    void Awake()
    {
        GameData.Tracer.Write("SplashLogic.Awake()");
        step1Executed = false;
        step2Executed = false;
        Step0();
    }

    void Step0()
    {
        GameData.Tracer.Write("SplashLogic.Step0()");
        GameGlobalValues.playerAccount = UserAccounts.getMainAccount();
        GameData.Tracer.Write("SplashLogic.Step0() end");
    }

    void Step1()
    {
        GameData.Tracer.Write("SplashLogic.Step1()");
        // -1 is Unity's SleepTimeout.NeverSleep value, so the screen stays on.
        Screen.sleepTimeout = -1;
        Orientation.SetScreenAutoRotate(true);		

        // This throw happens inside Update, so object activation is skipped.
        if (string.IsNullOrEmpty(GameGlobalValues.playerAccount))
        {
            throw new UnityException("Nao foi possivel obter a conta do usuario");
        }

        foreach (GameObject toActivate in step1ActivateObjects)
        {
            toActivate.SetActive(true);
        }

        GameData.Tracer.Write("SplashLogic.Step1() End");
    }

    void Step2()
    {
        GameData.Tracer.Write("SplashLogic.Step2()");

        GameData.Tracer.Write("SplashLogic.Step2() -> Verificacão inicial dos dados...");
        OperacoesIniciaisComOsDados();
		
		if (setFPS)
		{
			// PlayerOptions is read only after OperacoesIniciaisComOsDados has run the data load.
			Application.targetFrameRate = GameData.PlayerOptions.quality.FPS;
		}

        GameData.Tracer.Write("SplashLogic.Step2() -> habilitando behaviorS..");
        foreach (MonoBehaviour toEnable in step2EnableBehaviors)
        {
            toEnable.enabled = true;
        }
		
		//Atualizar Input Methods
		Input.multiTouchEnabled = true;
		
		GameData.Tracer.Write("SplashLogic.Step2() End");
    }

    void FinalStep()
    {
        // Disabled first so that Update does not call FinalStep again on later frames.
        this.enabled = false;

        GameData.Tracer.Write("SplashLogic.FinalStep() -> carregando o menu principal ");
        SceneManager.LoadScene(GameRules.MainMenuScene);
    }

    // Update is called once per frame
    void Update()
    {
        // The first Update only stores the start time, so every threshold counts from the first
        // frame, not from Awake.
        if (starttime == 0f)
        {
            starttime = Time.realtimeSinceStartup;
            return;
        }

        if (!step1Executed && Time.realtimeSinceStartup - starttime > step1Time)
        {
            // The flag is set before the call, so Step1 is not repeated on the next frame even if
            // it throws.
            step1Executed = true;
            Step1();
        }
        else if (!step2Executed && Time.realtimeSinceStartup - starttime > step2Time)
        {
            step2Executed = true;
            Step2();
        }
        else if (Time.realtimeSinceStartup - starttime > splashTotalTime)
        {
            FinalStep();
        }
    }


    private void OperacoesIniciaisComOsDados()
    {
        // Data must be loaded before CheckScoreTemp reads player scores from GameData.
        TransformSaveFilesNewKey();

        CheckScoreTemp();
    }

    private void TransformSaveFilesNewKey()
    {
        GameData.Tracer.Write("SplashLogic.TransformSaveFilesNewKey() -> ini ");

        //Carrega se for necessário.
        if (!GameData.isLoaded)
        {
            GameData.Tracer.Write("SplashLogic.TransformSaveFilesNewKey() -> GameData.LoadData()...");
            GameData.LoadData();
            GameData.Tracer.Write("SplashLogic.TransformSaveFilesNewKey() -> GameData.LoadData() concluído");
        }
        else
        {
            GameData.Tracer.Write("SplashLogic.TransformSaveFilesNewKey() GameData already loaded()");
        }

        GameData.Tracer.Write("SplashLogic.TransformSaveFilesNewKey() -> end ");
    }


    private void CheckScoreTemp()
    {
        GameData.Tracer.Write("SplashLogic.CheckScoreTemp()");

        LevelScoreTemp lastLevel = GameData.LevelScoreTemp;

        // Both the key and the level info must be present, because the merge needs the module, the
        // level and the objectives.
        if (lastLevel.levelKey != null && lastLevel.levelInfo != null)
        {
            GameData.Tracer.Write("SplashLogic.CheckScoreTemp: encontrou dados");
            GameData.Lock();
            try
            {
                GameData.Tracer.Write("SplashLogic.CheckScoreTemp: [module]=" + lastLevel.levelKey.module.ToString());

                PlayerScore playerScore = GameData.playerScoreFor(lastLevel.levelKey.module);
                LevelInfo playersLevelInfo = playerScore.getLevelInfo(lastLevel.levelKey);

                GameData.Tracer.Write("SplashLogic.CheckScoreTemp: updating LevelInfo[" + GameRules.Names.GetLevelName(lastLevel.levelKey) + "]");
                foreach (ObjectiveInfo tempObjectiveInfo in lastLevel.levelInfo.objectives)
                {
                    playersLevelInfo.UpdateObjectiveInfo(tempObjectiveInfo);
                }

                GameData.Tracer.Write("SplashLogic.CheckScoreTemp: saving files...");
                // Saving comes before clearing. If SavePlayerScore throws, ClearLevelScoreTemp is
                // not reached, the temp score remains for the next run, and the finally still
                // releases the lock.
                GameData.SavePlayerScore(lastLevel.levelKey.module);

                GameData.Tracer.Write("SplashLogic.CheckScoreTemp: ScoreTemp.Clear()...");
                GameData.ClearLevelScoreTemp();

                GameData.Tracer.Write("SplashLogic.CheckScoreTemp: success");
            }
            finally
            {
                GameData.Unlock();

            }
        }

        GameData.Tracer.Write("SplashLogic.CheckScoreTemp() End");
    }
}
