/*
 * Holds the shared per-level state as static fields. Pausing works through Time.timeScale, and the
 * real time at which the pause began is kept so its length can be read. ResetFlags returns this
 * state to its starting values, and the eliponto registry is guarded by a lock on its own
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Threading;

using TelleVia;

public static class GameFlags
{
	public static bool MenuOptionsVisible = false;
	public static LevelKey	levelKey = null;
	

	public static bool showObjectivesInfo = false;
	public static bool levelFinished = false;

	public static Dictionary<VehicleModelID, Dictionary<PartType, AvailablePartInfo>> partsAvaiable = new Dictionary<VehicleModelID, Dictionary<PartType, AvailablePartInfo>>();



	private static LevelController 	_LevelController = null;
	public static LevelController LevelController
	{
		get
		{
			return _LevelController;
		}
	}

	public static LevelDetails levelDetails
	{
		get
		{
			// Dereferences the stored controller, so SetLevelController must have been called with
			// a non-null controller first.
			return _LevelController.levelDetails;
		}
	}		
	

	static Dictionary<GameObject, ElipontoPassaro> elipontos = new Dictionary<GameObject, ElipontoPassaro>();
	public static void AddEliponto(ElipontoPassaro eliponto)
	{
		Monitor.Enter(elipontos);
		try
		{
			// Registering the same game object twice keeps the first entry and ignores the later
			// one.
			if (!elipontos.ContainsKey(eliponto.gameObject))
			{
				elipontos.Add(eliponto.gameObject, eliponto);
			}
		}
		finally
		{
			Monitor.Exit(elipontos);
		}
	}

	public static void RemoveEliponto(ElipontoPassaro eliponto)
	{
		Monitor.Enter(elipontos);
		try
		{
			if (elipontos.ContainsKey(eliponto.gameObject))
			{
				elipontos.Remove(eliponto.gameObject);
			}
		}
		finally
		{
			Monitor.Exit(elipontos);
		}
	}

	public static ElipontoPassaro GetEliponto(GameObject obj)
	{
		ElipontoPassaro eliponto = null;
		Monitor.Enter(elipontos);
		try
		{
			// An unregistered object leaves eliponto at null, which is what the caller gets back.
			elipontos.TryGetValue(obj, out eliponto);
		}
		finally
		{
			Monitor.Exit(elipontos);
		}
		return eliponto;
	}

	private static void ClearElipontos()
	{
		Monitor.Enter(elipontos);
		try { elipontos.Clear(); }
		finally { Monitor.Exit(elipontos); }
	}

	public static bool IsPaused
	{
		get 
		{ 
			return Time.timeScale == 0; 
		}		
	}


	static float pausedSince = 0;
	public static void PauseGame()
	{
		pausedSince = Time.realtimeSinceStartup;
		Time.timeScale = 0;
	}

	public static float PausedDuring
	{
		get
		{
			// Uses unscaled real time, since scaled time stops while timeScale is 0; outside a
			// pause the result is 0.
			return IsPaused ? Time.realtimeSinceStartup - pausedSince : 0;
		}
	}



	public static void ResetFlags()
	{

        GameData.Tracer.Write("GameFlags.ResetFlags (ini)");
        Debug.Log("GameFlags.RESET  (ini)");
        _LevelController = null;
        levelKey = null;
        showObjectivesInfo = false;
        levelFinished = false;
        pausedSince = 0;

        partsAvaiable.Clear();
        ClearElipontos();

        Debug.Log("GameFlags.RESET  (end)");
        GameData.Tracer.Write("GameFlags.ResetFlags (end)");
    }

	public static LevelKey LoadLevelKey()
	{
		try
		{
			// The key is looked up from the loaded scene name once and then reused until
			// ResetFlags clears it.
			if (levelKey == null)
			{                
                levelKey = GameRules.Names.GetLevelKey(Application.loadedLevelName);
			}
			return levelKey;
		}
		catch (Exception ex)
		{
			// On failure the message is logged and null is returned, so the next call tries the
			// lookup again.
			Debug.LogError(ex.Message);
			return null;
		}
	}

	public static void SetLevelController(LevelController lc)
	{
        _LevelController = lc;
	}

	public static string currentError = string.Empty;

}
