using UnityEngine;
using AlnoRo.Actions;

/// <summary>
/// Will execute the actions when joystick designated to demand player's __ACTION__ is ready
/// </summary>
public class ExecuteOnPlayersReady : ActionsExecutioner
{
    // Use this for initialization
    void Awake()
    {
        GameEvents.instance.OnAllPlayersReady += OnAllPlayersReady;
    }

    void OnDestroy()
    {

        GameEvents.instance.OnAllPlayersReady -= OnAllPlayersReady;
    }

    void OnAllPlayersReady()
    {
        // OnAllPlayersReady fires once, from WaitingForPlayers, before that component destroys
        // itself.
        base.ExecuteActions();
    }
}
