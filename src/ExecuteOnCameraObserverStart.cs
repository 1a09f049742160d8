using UnityEngine;
using AlnoRo.Actions;

/// <summary>
/// This behavior extend the ActionsExecutioner and should execute the action when some event happens
/// </summary>
public class ExecuteOnCameraObserverStart : ActionsExecutioner
{
    /// <summary>
    /// informar para qual player é a camera selecionada
    /// </summary>
    public PlayerNumber cameraPlayer = PlayerNumber.Player1;

    // Use this for initialization
    void Awake()
    {
        GameEvents.instance.OnCameraObserverStart += OnCameraObserverStart;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnCameraObserverStart -= OnCameraObserverStart;
    }

    void OnCameraObserverStart(PlayerNumber playerNumber)
    {        
        // Only the configured player's camera triggers the actions.
        if(this.cameraPlayer == playerNumber)
        {
            base.ExecuteActions();
        }        
    }
}
