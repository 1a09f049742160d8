/*
 * Publishes presentation events for menu and ad visibility; subscribing, unsubscribing and raising
 * take the same single lock, so both events are serialized against each other.
 */
using UnityEngine;
using System.Threading;

public static class PresentationEvents 
{
	private static object _lockObject = new object();
	private static void Lock() 
	{
		Monitor.Enter(_lockObject);
	}
	private static void Unlock() 
	{
		Monitor.Exit(_lockObject);
	}

	public delegate void OnMenusEnableEventHandler(bool visible);
	/// <summary>
	/// Backing delegate for the public event, whose custom accessors wrap each change in the lock.
	/// </summary>
	private static event OnMenusEnableEventHandler _OnMenusEnable = null;
	public static event OnMenusEnableEventHandler OnMenusEnable
	{
		add
		{
			Lock();
			try { _OnMenusEnable += value; }
			finally { Unlock(); }
		}
		remove
		{
			Lock();
			try { _OnMenusEnable -= value; }
			finally { Unlock(); }
		}
	}

	public static void Trigger_OnMenusEnable(bool visible) 
	{  
		Lock();
		try 
		{
			// Handlers run while the lock is held, so other threads that subscribe or raise either
			// event wait until every handler returns; Monitor is reentrant, so a handler on the
			// same thread may still subscribe or unsubscribe.
			if (_OnMenusEnable != null) 
			{
				_OnMenusEnable(visible);
			}
		}
		finally { Unlock(); }
	}

	

	public delegate void OnAdEnableEventHandler(bool visible);
	private static event OnAdEnableEventHandler _OnAdEnable = null;
	[System.Obsolete("O evento para ocultar ADs em situações especificas sera substituido pelo evento unico de Mensagens")]
	public static event OnAdEnableEventHandler OnAdEnable
	{
		add
		{
			Lock();
			try { _OnAdEnable += value; }
			finally { Unlock(); }
		}
		remove
		{
			Lock();
			try { _OnAdEnable -= value; }
			finally { Unlock(); }
		}
	}


	[System.Obsolete("Substituir esta chamada pelo evento de mensagens, enviando as mensagens apropriadas para ocultar os ads")]
	public static void Trigger_OnAdEnable(bool visible) 
	{
		Lock();
		try 
		{
			if (_OnAdEnable != null) 
			{
				_OnAdEnable(visible);
			}
		}
		finally { Unlock(); }
	}

}
