/*
 * Holds one process-wide set of named events through which the level's components notify each
 * other without holding references to each other: a listener subscribes through a public event and
 * a sender calls the matching Trigger_ method, which invokes every subscribed handler in
 * subscription order on the calling thread. Every event has the same shape: a private backing
 * event, a public event whose add and remove take the shared lock, and a Trigger that checks for
 * null and invokes under that same lock. Because one lock guards all events, work on different
 * threads is serialised across all of them, not per event.
 */
using UnityEngine;
using System.Threading;

/// <summary>
/// The level's events. One instance lives for the whole process and outlives every level, so
/// listeners subscribe in Awake/Start and unsubscribe in OnDestroy. Handlers run while the lock is
/// held (Monitor is reentrant, so a handler may subscribe or raise on the same thread); raising an
/// event nobody is subscribed to does nothing.
/// </summary>
public class GameEvents
{
	/// <summary>
	/// Created once when the type is first used and never replaced, so every caller of instance
	/// gets the same object and the same handler lists.
	/// </summary>
	private static GameEvents _instance = new GameEvents();
	public static GameEvents instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// One lock for all events: while one thread holds it, including while its handlers run,
	/// another thread that subscribes to, unsubscribes from or raises any event waits.
	/// </summary>
	private object _lockObject = new object();
	/// <summary>
	/// Lock and Unlock are always paired around try/finally, so a handler that throws still
	/// releases the lock before the exception reaches the caller of Trigger.
	/// </summary>
	private void Lock()
	{
		Monitor.Enter(_lockObject);
	}
	private void Unlock()
	{
		Monitor.Exit(_lockObject);
	}

	public delegate void OnReadyToEnableControlsEventHandler();
	/// <summary>
	/// The private backing event holds the handlers and only this class can invoke it; outside code
	/// reaches it only through the public event's add and remove.
	/// </summary>
	private event OnReadyToEnableControlsEventHandler _OnReadyToEnableControls = null;
	public event OnReadyToEnableControlsEventHandler OnReadyToEnableControls
	{
		// Adding the same handler twice makes it run twice per raise; removing takes off the last
		// copy added and does nothing when the handler was never added.
		add { Lock(); try { _OnReadyToEnableControls += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnReadyToEnableControls -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnReadyToEnableControls()
	{
		Lock();
		// The null check and the call happen under the lock, so no other thread can remove the
		// last handler between them. If a handler throws, the handlers after it in the list are
		// not called.
		try { if (_OnReadyToEnableControls != null) _OnReadyToEnableControls(); }
		finally { Unlock(); }
	}

	public delegate void OnControlsReadyEventHandler();
	private event OnControlsReadyEventHandler _OnControlsReady = null;
	public event OnControlsReadyEventHandler OnControlsReady
	{
		add { Lock(); try { _OnControlsReady += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnControlsReady -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnControlsReady()
	{
		Lock();
		// Handlers run in the order they were added, on the thread that raised the event.
		try { if (_OnControlsReady != null) _OnControlsReady(); }
		finally { Unlock(); }
	}

	// Raised at the end of LevelController.Start, when the level's DayPeriod is known.
	public delegate void OnLevelControllerStartMethodFinishedEventHandler();
	private event OnLevelControllerStartMethodFinishedEventHandler _OnLevelControllerStartMethodFinished = null;
	public event OnLevelControllerStartMethodFinishedEventHandler OnLevelControllerStartMethodFinished
	{
		add { Lock(); try { _OnLevelControllerStartMethodFinished += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnLevelControllerStartMethodFinished -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnLevelControllerStartMethodFinished()
	{
		Lock();
		// A handler that unsubscribes during a raise does not change that raise: the call uses the
		// list as it was when it began, and the removal counts from the next raise.
		try { if (_OnLevelControllerStartMethodFinished != null) _OnLevelControllerStartMethodFinished(); }
		finally { Unlock(); }
	}

	/// <summary>
	/// The player number is passed to every handler unchanged; the event does not filter by player.
	/// </summary>
	public delegate void OnCameraObserverStartEventHandler(PlayerNumber playerNumber);
	private event OnCameraObserverStartEventHandler _OnCameraObserverStart = null;
	public event OnCameraObserverStartEventHandler OnCameraObserverStart
	{
		add { Lock(); try { _OnCameraObserverStart += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnCameraObserverStart -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnCameraObserverStart(PlayerNumber playerNumber)
	{
		Lock();
		try { if (_OnCameraObserverStart != null) _OnCameraObserverStart(playerNumber); }
		finally { Unlock(); }
	}

	/// <summary>
	/// Start and Done are separate lists; raising one never raises the other.
	/// </summary>
	public delegate void OnCameraObserverDoneEventHandler(PlayerNumber playerNumber);
	private event OnCameraObserverDoneEventHandler _OnCameraObserverDone = null;
	public event OnCameraObserverDoneEventHandler OnCameraObserverDone
	{
		add { Lock(); try { _OnCameraObserverDone += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnCameraObserverDone -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnCameraObserverDone(PlayerNumber playerNumber)
	{
		Lock();
		try { if (_OnCameraObserverDone != null) _OnCameraObserverDone(playerNumber); }
		finally { Unlock(); }
	}

	public delegate void OnCameraShowNewPartsDoneEventHandler();
	private event OnCameraShowNewPartsDoneEventHandler _OnCameraShowNewPartsDone = null;
	public event OnCameraShowNewPartsDoneEventHandler OnCameraShowNewPartsDone
	{
		add { Lock(); try { _OnCameraShowNewPartsDone += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnCameraShowNewPartsDone -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnCameraShowNewPartsDone()
	{
		Lock();
		try { if (_OnCameraShowNewPartsDone != null) _OnCameraShowNewPartsDone(); }
		finally { Unlock(); }
	}

	// Raised by AvisoSimples when it closes; the level then shows the next advise.
	public delegate void OnCloseAdviseEventHandler(AvisoSimples closedAdvise);
	private event OnCloseAdviseEventHandler _OnCloseAdvise = null;
	public event OnCloseAdviseEventHandler OnCloseAdvise
	{
		add { Lock(); try { _OnCloseAdvise += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnCloseAdvise -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnCloseAdvise(AvisoSimples closedAdvise)
	{
		Lock();
		// Every handler receives the advise that closed, so it can tell which one it was.
		try { if (_OnCloseAdvise != null) _OnCloseAdvise(closedAdvise); }
		finally { Unlock(); }
	}

	public delegate void OnAllPlayersReadyEventHandler();
	private event OnAllPlayersReadyEventHandler _OnAllPlayersReady = null;
	public event OnAllPlayersReadyEventHandler OnAllPlayersReady
	{
		add { Lock(); try { _OnAllPlayersReady += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnAllPlayersReady -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnAllPlayersReady()
	{
		Lock();
		try { if (_OnAllPlayersReady != null) _OnAllPlayersReady(); }
		finally { Unlock(); }
	}

	public delegate void OnJoystickFirstUsageEventHandler(IJoystick joystick);
	private event OnJoystickFirstUsageEventHandler _OnJoystickFirstUsage = null;
	public event OnJoystickFirstUsageEventHandler OnJoystickFirstUsage
	{
		add { Lock(); try { _OnJoystickFirstUsage += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnJoystickFirstUsage -= value; } finally { Unlock(); } }
	}
	/// <summary>
	/// The joystick is passed as the caller gives it; this class does not check it.
	/// </summary>
	public void Trigger_OnJoystickFirstUsage(IJoystick joystick)
	{
		Lock();
		try { if (_OnJoystickFirstUsage != null) _OnJoystickFirstUsage(joystick); }
		finally { Unlock(); }
	}

	public delegate void OnStartPlayEventHandler();
	private event OnStartPlayEventHandler _OnStartPlay = null;
	public event OnStartPlayEventHandler OnStartPlay
	{
		add { Lock(); try { _OnStartPlay += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnStartPlay -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnStartPlay()
	{
		Lock();
		try { if (_OnStartPlay != null) _OnStartPlay(); }
		finally { Unlock(); }
	}

	public delegate void OnChronometerStartEventHandler();
	private event OnChronometerStartEventHandler _OnChronometerStart = null;
	public event OnChronometerStartEventHandler OnChronometerStart
	{
		add { Lock(); try { _OnChronometerStart += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnChronometerStart -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnChronometerStart()
	{
		Lock();
		try { if (_OnChronometerStart != null) _OnChronometerStart(); }
		finally { Unlock(); }
	}

	public delegate void OnFirstMovementsEventHandler();
	private event OnFirstMovementsEventHandler _OnFirstMovements = null;
	public event OnFirstMovementsEventHandler OnFirstMovements
	{
		add { Lock(); try { _OnFirstMovements += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnFirstMovements -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnFirstMovements()
	{
		Lock();
		try { if (_OnFirstMovements != null) _OnFirstMovements(); }
		finally { Unlock(); }
	}

	public delegate void OnObjectMovesEventHandler(GameObject who);
	private event OnObjectMovesEventHandler _OnObjectMoves = null;
	public event OnObjectMovesEventHandler OnObjectMoves
	{
		add { Lock(); try { _OnObjectMoves += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnObjectMoves -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnObjectMoves(GameObject who)
	{
		Lock();
		// Every handler receives the same GameObject reference that was passed in.
		try { if (_OnObjectMoves != null) _OnObjectMoves(who); }
		finally { Unlock(); }
	}

	public delegate void OnObjectiveStatusChangedEventHandler(ObjectiveGeneric objective);
	private event OnObjectiveStatusChangedEventHandler _OnObjectiveStatusChanged = null;
	public event OnObjectiveStatusChangedEventHandler OnObjectiveStatusChanged
	{
		add { Lock(); try { _OnObjectiveStatusChanged += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnObjectiveStatusChanged -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnObjectiveStatusChanged(ObjectiveGeneric objective)
	{
		Lock();
		try { if (_OnObjectiveStatusChanged != null) _OnObjectiveStatusChanged(objective); }
		finally { Unlock(); }
	}

	// Shares the delegate type of OnObjectiveStatusChanged.
	private event OnObjectiveStatusChangedEventHandler _OnObjectiveCompleted = null;
	/// <summary>
	/// Kept apart from _OnObjectiveStatusChanged: a handler on one list is not called when the
	/// other is raised, although both take the same argument.
	/// </summary>
	public event OnObjectiveStatusChangedEventHandler OnObjectiveCompleted
	{
		add { Lock(); try { _OnObjectiveCompleted += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnObjectiveCompleted -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnObjectiveCompleted(ObjectiveGeneric objective)
	{
		Lock();
		try { if (_OnObjectiveCompleted != null) _OnObjectiveCompleted(objective); }
		finally { Unlock(); }
	}

	// The trigger is named "Status" and the event "State"; both names are used by the callers.
	public delegate void OnFinishAreaStateChangedEventHandler();
	private event OnFinishAreaStateChangedEventHandler _OnFinishAreaStateChanged = null;
	public event OnFinishAreaStateChangedEventHandler OnFinishAreaStateChanged
	{
		add { Lock(); try { _OnFinishAreaStateChanged += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnFinishAreaStateChanged -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnFinishAreaStatusChanged()
	{
		Lock();
		try { if (_OnFinishAreaStateChanged != null) _OnFinishAreaStateChanged(); }
		finally { Unlock(); }
	}

	public delegate void OnFinishLevelEventHandler(float levelFinishTime);
	private event OnFinishLevelEventHandler _OnFinishLevel = null;
	public event OnFinishLevelEventHandler OnFinishLevel
	{
		add { Lock(); try { _OnFinishLevel += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnFinishLevel -= value; } finally { Unlock(); } }
	}
	/// <summary>
	/// The finish time goes to each handler exactly as the caller passed it.
	/// </summary>
	public void Trigger_OnFinishLevel(float levelFinishTime)
	{
		Lock();
		try { if (_OnFinishLevel != null) _OnFinishLevel(levelFinishTime); }
		finally { Unlock(); }
	}

	public delegate void OnFailLevelEventHandler();
	private event OnFailLevelEventHandler _OnFailLevel = null;
	public event OnFailLevelEventHandler OnFailLevel
	{
		add { Lock(); try { _OnFailLevel += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnFailLevel -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnFailLevel()
	{
		Lock();
		try { if (_OnFailLevel != null) _OnFailLevel(); }
		finally { Unlock(); }
	}

	/// <summary>
	/// OnPauseRequired, OnPause, OnResumeRequired and OnResume are four independent lists; nothing
	/// here raises OnPause when OnPauseRequired is raised, so any link between them lies in the
	/// handlers.
	/// </summary>
	public delegate void OnPauseRequiredEventHandler();
	private event OnPauseRequiredEventHandler _OnPauseRequired = null;
	public event OnPauseRequiredEventHandler OnPauseRequired
	{
		add { Lock(); try { _OnPauseRequired += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnPauseRequired -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnPauseRequired()
	{
		Lock();
		try { if (_OnPauseRequired != null) _OnPauseRequired(); }
		finally { Unlock(); }
	}

	public delegate void OnPauseEventHandler();
	private event OnPauseEventHandler _OnPause = null;
	public event OnPauseEventHandler OnPause
	{
		add { Lock(); try { _OnPause += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnPause -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnPause()
	{
		Lock();
		try { if (_OnPause != null) _OnPause(); }
		finally { Unlock(); }
	}

	public delegate void OnResumeRequiredEventHandler();
	private event OnResumeRequiredEventHandler _OnResumeRequired = null;
	public event OnResumeRequiredEventHandler OnResumeRequired
	{
		add { Lock(); try { _OnResumeRequired += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnResumeRequired -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnResumeRequired()
	{
		Lock();
		try { if (_OnResumeRequired != null) _OnResumeRequired(); }
		finally { Unlock(); }
	}

	public delegate void OnResumeEventHandler();
	private event OnResumeEventHandler _OnResume = null;
	public event OnResumeEventHandler OnResume
	{
		add { Lock(); try { _OnResume += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnResume -= value; } finally { Unlock(); } }
	}
	public void Trigger_OnResume()
	{
		Lock();
		try { if (_OnResume != null) _OnResume(); }
		finally { Unlock(); }
	}

	public delegate void OnBeforeTryAgainEventHandler();
	private event OnBeforeTryAgainEventHandler _OnBeforeTryAgain = null;
	public event OnBeforeTryAgainEventHandler OnBeforeTryAgain
	{
		add { Lock(); try { _OnBeforeTryAgain += value; } finally { Unlock(); } }
		remove { Lock(); try { _OnBeforeTryAgain -= value; } finally { Unlock(); } }
	}
	/// <summary>
	/// A handler that subscribes during this raise is added for later raises only; the current
	/// raise keeps the list it began with.
	/// </summary>
	public void Trigger_OnBeforeTryAgain()
	{
		Lock();
		try { if (_OnBeforeTryAgain != null) _OnBeforeTryAgain(); }
		finally { Unlock(); }
	}
}
