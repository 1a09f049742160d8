/*
 * Wraps Unity scene loading with a history list and a timed lock. Every method that loads a scene
 * goes through LoadScene. LoadScene takes the lock for at most 200 ms and skips the request while
 * Unity is already loading or when the scene cannot be streamed. Otherwise it appends the name to
 * scenesLoadedSequence before calling Application.LoadLevel. The loader and pre-scene helpers keep
 * a target name in a static field for a later call; LoaderLogic's Update calls LoadScenePosLoader.
 * Back navigation trims the history after a successful load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using UnityEngine;


public static class SceneManager
{
    private static object _lockObject = new object();

    /// <summary>
    /// Monitor.TryEnter with a 200 ms timeout returns false instead of blocking, and LoadScene then
    /// reports failure without loading.
    /// </summary>
    private static bool TryLock()
    {
        return System.Threading.Monitor.TryEnter(_lockObject, 200);
    }

    private static void Unlock()
    {
        // Pulse wakes one thread waiting in Monitor.Wait on this object. It must be called while
        // the lock is still held, so it comes before Exit.
        System.Threading.Monitor.Pulse(_lockObject);
        System.Threading.Monitor.Exit(_lockObject);
    }

    public static bool CheckIfExists(string sceneName)
    {
        return Application.CanStreamedLevelBeLoaded(sceneName);
    }

    private static string sceneNamePosLoader = string.Empty;

    /// <summary>
    /// If the target cannot be streamed, nothing is stored and the current scene stays.
    /// </summary>
    public static void LoadSceneUsingLoader(string sceneName)
    {
        try
        {
            if (Application.CanStreamedLevelBeLoaded(sceneName))
            {
                sceneNamePosLoader = sceneName;
                // After a successful load, the last history entry is "Loader". It is removed so
                // that GetPreviousSceneName never returns the loader.
                if (LoadScene("Loader"))
                {
                    lock (scenesLoadedSequence)
                    {
                        //O Loader é só passagem: fora do histórico, o "voltar" não o carrega de novo.
                        scenesLoadedSequence.RemoveAt(scenesLoadedSequence.Count - 1);
                    }
                }
            }
        }
        catch (UnityException)
        {
            //Mesmo se não conseguir, manteremos a cena atual.
        }
        catch (Exception)
        {
            //Mesmo se não conseguir, manteremos a cena atual.
        }
    }

    public static void LoadScenePosLoader()
    {
        LoadScene(sceneNamePosLoader);
    }

    public static void LoadPreSceneAutomatic(string posSceneName, string preSceneName, bool onlyOnce)
    {
        GameData.Lock();
        try
        {
            // This condition is the same as !onlyOnce || !Has(preSceneName): the pre scene is
            // skipped only for onlyOnce requests that have already shown it.
            if (!onlyOnce || (onlyOnce && !GameData.sceneLoaded.Has(preSceneName)))
            {
                LoadPreScene(preSceneName, posSceneName);
            }
            else
            {
                LoadScene(posSceneName);
            }

            //Se não carregou o PreScene ou Se já tinha carregado o PreScene anteriormente
            //Atualizando informações sobre a cena carregada.
            if (onlyOnce && !GameData.sceneLoaded.Has(preSceneName))
            {
                // The pre scene is recorded after the load call, even when LoadPreScene fell back
                // to the post scene.
                GameData.sceneLoaded.Insert(preSceneName);
                GameData.SaveSceneLoaded();
            }
        }
        finally
        {
            GameData.Unlock();
        }
    }

    public static void LoadPreScene(string preSceneName, string posSceneName)
    {
        // Stored before loading, so that LoadPosScene called from the pre scene finds the name.
        posSceneToLoad = posSceneName;
        bool preSceneLoaded = LoadScene(preSceneName);
        if (!preSceneLoaded)
        {
            //Provavelmente a "cena-prewill" não existe, e portanto carregar a cena original.
            LoadScene(posSceneName);
        }
    }


    public static bool LoadPosScene()
    {
        string posSceneName = posSceneToLoad;
        // Cleared before loading, so each stored name is consumed once.
        posSceneToLoad = null;

        return LoadScene(posSceneName);
    }

    public static bool CanLoad(string sceneName)
    {
        return Application.CanStreamedLevelBeLoaded(sceneName);
    }

    public static bool LoadScene(string sceneName)
    {
        bool loadSucess = false;

        if (TryLock())
        {
            try
            {
                // While Unity is already loading a level, the request is dropped and false is
                // returned.
                if (!Application.isLoadingLevel)
                {
                    if (Application.CanStreamedLevelBeLoaded(sceneName))
                    {
                        lock (scenesLoadedSequence)
                        {
                            // The history entry is added only when the scene can be streamed, just
                            // before LoadLevel.
                            scenesLoadedSequence.Add(sceneName);
                        }
                        Application.LoadLevel(sceneName);
                        loadSucess = true;
                    }
                }
            }
            catch (Exception)
            {
                //Mesmo ocorrendo erro, manteremos a mesma cena (cena atual)
            }
            finally
            {
                Unlock();
            }
        }

        return loadSucess;
    }

    public static void LoadPreviousScene()
    {
        LoadPreviousScene(null);
    }

    public static void LoadPreviousScene(string orDefaultLevelName)
    {
        string previousScene = GetPreviousSceneName();

        if (!string.IsNullOrEmpty(previousScene))
        {
            if (LoadScene(previousScene))
            {
                // Trace: with history [Menu, Chapters, Level], loading Chapters gives [Menu,
                // Chapters, Level, Chapters]. RemoveRange(1, 2) then leaves [Menu, Chapters].
                lock (scenesLoadedSequence)
                {
                    //Voltando: sai a cena atual e a entrada anterior, que o LoadScene repetiu no fim.
                    scenesLoadedSequence.RemoveRange(scenesLoadedSequence.Count - 3, 2);
                }
            }
        }
        else if (!string.IsNullOrEmpty(orDefaultLevelName))
        {
            // The default name is used only when the history has fewer than two entries, and no
            // trimming follows.
            LoadScene(orDefaultLevelName);
        }
    }

    public static GameModule GetModuleFromLevelName(string levelName)
    {
        if (!string.IsNullOrEmpty(levelName))
        {
            // Matches "2P" or "Ex" anywhere in the name, and 2P takes precedence. A null or empty
            // name gives SinglePlayer.
            if (levelName.Contains("2P"))
            {
                return GameModule.TwoPlayers;
            }
            else if (levelName.Contains("Ex"))
            {
                return GameModule.Extra;
            }
        }

        return GameModule.SinglePlayer;
    }

    public static bool IsTheSameScene()
    {
        return GetPreviousSceneName() == Application.loadedLevelName;
    }

    public static string GetPreviousSceneName()
    {
        lock (scenesLoadedSequence)
        {
            // With fewer than two entries there is no previous scene, and an empty string is
            // returned.
            if (scenesLoadedSequence.Count > 1)
            {
                int previousIndex = scenesLoadedSequence.Count - 2;
                return scenesLoadedSequence[previousIndex];
            }
            //Senão
            return string.Empty;
        }
    }

    public static void ReloadCurrentScene()
    {
        // Goes through LoadScene, so the current name is appended to the history again.
        SceneManager.LoadScene(Application.loadedLevelName);
    }

    private static string posSceneToLoad = null;
    
    private static List<string> scenesLoadedSequence = new List<string>();
}
