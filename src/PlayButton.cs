/*
 * Play button driven by successive touches. The first touch runs the configured actions, can hide
 * the button's collider and renderer, and picks the level to continue from saved progress. On
 * touch number doContinueOnTouchCount minus 1, the sprite switches to the continue picture if a
 * level was found. From touch doContinueOnTouchCount on, each touch loads that level through the
 * loader. Touches closer together than touchInterval real seconds are dropped and not counted.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Obsolete("No novo menu 2016-12-07, nao utilizará mais esta logica. Apagar quando definitivamente remover o MainMenu backup", false)]
public class PlayButton : ActionGeneric
{
    public List<GameObject> startDisabling = new List<GameObject>();
    public List<ActionGeneric> executeActions = new List<ActionGeneric>();
    public float lastTouchTime = 0;
   
    public float touchInterval = 0.5f;
    public int touchCount = 0;
    public int doContinueOnTouchCount = 2;

    public bool disableRendererAfterTouch = true;
    public bool disableTouchAfterTouch = true;
    

    public Sprite possibleContinuePicture;
    public Color possibleContinueColor = Color.white;
    public Vector3 possibleContinueScale = new Vector3(1,1,1);
    public string onContinueOpenLevel = string.Empty;

    void Start()
    {
        // Reset value
        onContinueOpenLevel = string.Empty;
        // An inspector value for onContinueOpenLevel never survives Start, so only
        // GetLevelToContinue can set it.
        touchCount = 0;

        foreach (var disableThis in this.startDisabling)
        {
            disableThis.SetActive(false);
        }
    }
    
    public override void Execute()
    {
        // Debounced touches return before lastTouchTime and touchCount change, so the window is
        // measured from the last accepted touch.
        if (Time.realtimeSinceStartup - this.lastTouchTime < this.touchInterval)
        {
            GameData.Tracer.Write("PlayButton - Touch Ignored");
            return;
        }

        GameData.Tracer.Write("PlayButton - Touch");

        this.lastTouchTime = Time.realtimeSinceStartup;
        this.touchCount++;

        if (this.GetComponent<AudioSource>() != null)
        {
            this.GetComponent<AudioSource>().Play();
        }

        Debug.Log("PLAY: TOUCH COUNT = " + this.touchCount.ToString());

        // With the default count of 2, touch 1 takes this branch: actions, level lookup, and the
        // sprite swap, since 1 equals 2 minus 1. Touch 2 goes to DoContinue. With a count of 1,
        // the first touch goes straight to DoContinue before any level is chosen, so nothing
        // loads.
        if (this.touchCount < this.doContinueOnTouchCount)
        {
            ActionGeneric.ExecuteAll(this.executeActions);

            if (this.disableTouchAfterTouch && this.gameObject.GetComponent<Collider>() != null)
            {
                this.gameObject.GetComponent<Collider>().enabled = false; 
            }
            if (this.disableRendererAfterTouch && this.gameObject.GetComponent<Renderer>() != null)
            {
                this.gameObject.GetComponent<Renderer>().enabled = false; 
            }

            
            // The level is chosen only once, on the first accepted touch.
            if (this.touchCount == 1)
            {
                GetLevelToContinue();
            }


            if (this.touchCount == (this.doContinueOnTouchCount - 1))
            {
                // The sprite changes only when a level was found and a continue picture is
                // assigned.
                if (!String.IsNullOrEmpty(this.onContinueOpenLevel) && this.possibleContinuePicture != null)
                {
                    SpriteRenderer s = this.gameObject.GetComponent<SpriteRenderer>();
                    if (null != s)
                    {
                        s.sprite = this.possibleContinuePicture;
                        s.color = possibleContinueColor;
                    }
                } 
            }
        }
        else
        {
            // Executa a ação de fato da tela
            Debug.Log("PLAY: DO CONTINUE");
            // Runs on every touch at or beyond the threshold, not just once.
            this.DoContinue();
        }
    }

    ////~~~~~~~~~ Botao Play ~~~~~~~~~~~
    //TOUCH 1 * Obter a fase pra jogar
    //TOUCH 2 * Executa a real função
    private void GetLevelToContinue()
    {
        // Picks onContinueOpenLevel from the last level played. If that level was fully completed,
        // it takes the next level when loadable, else the next level's back scene. If there is no
        // next level, it takes the last level's back scene. If the last level was not fully
        // completed, it takes that level itself. Each candidate is kept only when
        // SceneManager.CanLoad accepts it.
        GameData.Tracer.Write("PlayButton - GetLevelToContinue");

        LevelKey lastLevelPlayed = GameData.lastLevel.GetLastLevelPlayed();
        if (GameRules.Levels.IsCompletedFull(lastLevelPlayed))
        {
            // Pega a próxima fase
            LevelKey nextKeyAhead = GameRules.Levels.GetNext(lastLevelPlayed);

            // Se existe próxima fase abre ela
            if (nextKeyAhead != null)
            {
                // Caso positivo
                var nextKeyAheadString = GameRules.Names.GetLevelName(nextKeyAhead);

                // Pode carregar?
                if (SceneManager.CanLoad(nextKeyAheadString))
                {
                    GameData.Tracer.Write("PlayButton - GetLevelToContinue - Selecionou: " + nextKeyAheadString);

                    // Save it
                    this.onContinueOpenLevel = nextKeyAheadString;
                }
                else
                {
                    var nextKeySceneBack = GameRules.Names.GetBackSceneForLevel(nextKeyAheadString);
                    if (SceneManager.CanLoad(nextKeySceneBack))
                    {
                        GameData.Tracer.Write("PlayButton - GetLevelToContinue - Selecionou: " + nextKeySceneBack);

                        // Save it
                        this.onContinueOpenLevel = nextKeySceneBack;
                    }
                }
            }
            else
            {
                var lastLevelPlayedScene = GameRules.Names.GetLevelName(lastLevelPlayed);
                var backSceneLevelScene = GameRules.Names.GetBackSceneForLevel(lastLevelPlayedScene);
                if (SceneManager.CanLoad(backSceneLevelScene))
                {
                    GameData.Tracer.Write("PlayButton - GetLevelToContinue - Selecionou: " + backSceneLevelScene);

                    // Save it
                    this.onContinueOpenLevel = backSceneLevelScene;
                }
            }
        }
        else
        {
            // Caso positivo
            var lastLevelPlayedScene = GameRules.Names.GetLevelName(lastLevelPlayed);

            // Pode carregar?
            if (SceneManager.CanLoad(lastLevelPlayedScene))
            {
                GameData.Tracer.Write("PlayButton - GetLevelToContinue - Selecionou: " + lastLevelPlayedScene);

                // Save it
                this.onContinueOpenLevel = lastLevelPlayedScene;
            }
        }

        // Caso nao tenha a level a continuar
        if (String.IsNullOrEmpty(this.onContinueOpenLevel))
        {
            // Without a level to continue, the button's renderer is hidden.
            this.GetComponent<Renderer>().enabled = false;
        }
    }

    private void DoContinue()
    {
        GameData.Tracer.Write("PlayButton - DoContinue");

        // Loadability is checked again at load time.
        if (!String.IsNullOrEmpty(this.onContinueOpenLevel) && SceneManager.CanLoad(this.onContinueOpenLevel))
        {
            GameData.Tracer.Write("PlayButton - DoContinue - Abrindo: " + this.onContinueOpenLevel);

            SceneManager.LoadSceneUsingLoader(this.onContinueOpenLevel);
        }
    }

}
