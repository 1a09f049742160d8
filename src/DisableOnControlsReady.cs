/*
 * Hides its GameObject once GameEvents raises OnControlsReady; it subscribes in Awake and
 * unsubscribes when destroyed.
 */
using UnityEngine;

/// <summary>
/// Desabilitar
/// </summary>
public class DisableOnControlsReady : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        GameEvents.instance.OnControlsReady += OnControlsReady;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnControlsReady -= OnControlsReady;
    }

    public void OnControlsReady()
    {
        gameObject.SetActive(false);
    }
}
