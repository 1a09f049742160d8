using UnityEngine;
using AlnoRo.Actions;

/// <summary>
/// This behavior extends the ActionsExecutioner, and execute the action
/// when the event[ OnCameraObserverDone] is fired by the GameEvents
/// more precisely by the [CameraObserver]
/// </summary>
public class ExecuteOnCameraObserverDone : ActionsExecutioner
{
    /// <summary>
    /// informar para qual player é a camera selecionada
    /// </summary>
    public PlayerNumber cameraPlayer = PlayerNumber.Player1;


    // Use this for initialization
    void Awake()
    {
        GameEvents.instance.OnCameraObserverDone += OnCameraObserverDone;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnCameraObserverDone -= OnCameraObserverDone;
    }

    void OnCameraObserverDone(PlayerNumber playerNumber)
    {
        // All players' observer events arrive here; only the one matching cameraPlayer runs the
        // actions.
        if(this.cameraPlayer == playerNumber)
        { 
            base.ExecuteActions();
        }
    }
}
