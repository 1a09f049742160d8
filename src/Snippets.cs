/*
 * Three MonoBehaviour components connect scene objects to GameMessaging. OnMessageExecute runs its
 * actions when a matching string is broadcast, SendMessage broadcasts a list of strings at chosen
 * lifecycle points, and SendMsgOnCondition broadcasts one string only when its condition holds.
 */
using System.Collections.Generic;

using UnityEngine;

public class OnMessageExecute : AlnoRo.Actions.ActionsExecutioner
{
    public string requiredMessage = string.Empty;

    void Awake()
    {
        // Subscribing in Awake and unsubscribing in OnDestroy means a destroyed object is no
        // longer called by Send.
        GameMessaging.OnMessage += OnMessage;
    }

    void OnDestroy()
    {
        GameMessaging.OnMessage -= OnMessage;
    }

    void OnMessage(string message)
    {
        // The comparison is exact and case-sensitive.
        if (message == requiredMessage)
        {
            ExecuteActions();
        }
    }
}
public class SendMessage : MonoBehaviour
{
    public bool onAwake;
    public bool onEnable;
    public bool onStart;
    public bool onDisable;
    public List<string> messages = new List<string>();

    public string result = string.Empty;

    void Awake()
    {
        if (onAwake)
            SendNow();
    }
    void OnEnable()
    {
        if (onEnable)
            SendNow();
    }
    void Start()
    {
        if (onStart)
            SendNow();
    }
    void OnDisable()
    {
        if (onDisable)
            SendNow();
    }
    private void SendNow()
    {
        // Messages go out in list order, and every handler for one message finishes inside Send
        // before the next message starts.
        foreach (string message in messages)
        {
            GameMessaging.Send(message);
        }
    }
}
public class SendMsgOnCondition : MonoBehaviour
{
    [Tooltip("Condição que será verificada")]
    public ICondition condition;
    public bool onAwake;
    public bool onEnable;
    public bool onStart;

    public string Comentario = string.Empty;

    [Tooltip("Mensagem que será enviada")]
    public string sendMessage = string.Empty;

    public string result = string.Empty;

    void Awake()
    {
        if (onAwake)
            CheckNow();
    }
    void OnEnable()
    {
        if (onEnable)
            CheckNow();
    }
    void Start()
    {
        if (onStart)
            CheckNow();
    }
    private void CheckNow()
    {
        // When the condition is null or the message is empty, nothing is sent and result keeps its
        // previous value.
        if (condition != null && !string.IsNullOrEmpty(sendMessage))
        {
            if (condition.Check())
            {
                this.result = "TRUE";
                GameMessaging.Send(sendMessage);
                GameData.Tracer.Write("Message Sent by: " + this.gameObject.name);
            }
            else
            {
                this.result = "FALSE";
            }
        }
    }
}
