/*
 * A static string broadcast: components subscribe to OnMessage, and Send calls every handler
 * synchronously on the caller's thread. One Monitor lock guards both subscription changes and
 * dispatch, so no handler is added or removed by another thread while a Send is running.
 */
using UnityEngine;

public static class GameMessaging
{
    static object _lockObject = new object();

    public static void Lock()
    {
        System.Threading.Monitor.Enter(_lockObject);
    }

    public static void Unlock()
    {
        System.Threading.Monitor.Exit(_lockObject);
    }

    public delegate void OnMessageHandler(string message);
        
    static event OnMessageHandler _OnMessage;
    public static event OnMessageHandler OnMessage
    {
        add
        {
            Lock();
            try
            {
                _OnMessage += value;
            }
            finally
            {
                Unlock();
            }
        }
        remove
        {
            Lock();
            try
            {
                _OnMessage -= value;
            }
            finally
            {
                Unlock();
            }
        }
    }

    public static void Send(string message)
    {
        // Monitor is re-entrant, so a handler that calls Send or changes subscriptions on the same
        // thread does not block. An exception from a handler still releases the lock through the
        // finally.
        Lock();
        try
        {
            Debug.Log("GameMessaging.Send(" + message + ")");
            if (_OnMessage != null)
            {
                _OnMessage(message);
            }
        }
        finally
        {
            Unlock();
        }
    }
}
