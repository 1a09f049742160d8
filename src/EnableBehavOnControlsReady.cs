using UnityEngine;

/// <summary>
/// Habilitar quando o [OnControlsReady] for disparado
/// </summary>
public class EnableBehavOnControlsReady : MonoBehaviour
{
    /// <summary>
    /// Lista de comportamentos
    /// </summary>
    public System.Collections.Generic.List<Behaviour> behaviors = new System.Collections.Generic.List<Behaviour>();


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
        foreach (Behaviour behav in this.behaviors)
        {
            // Unlike EnableAfterTime, a null entry in the list throws here.
            behav.enabled = true;
        }
    }
}
