using UnityEngine;

/// <summary>
/// Habilitar quando o [OnControlsReady] for disparado
/// </summary>
public class EnableOnControlsReady : MonoBehaviour
{
    /// <summary>
    /// Flag that ignore if its the second usage
    /// </summary>
	public bool firstTimeOnly;

    /// <summary>
    /// Assume that the gameobject must be disabled at first
    /// </summary>
    public bool startDisabling = true;



    // Use this for initialization
    void Start()
    {
        // registrar o evento
        GameEvents.instance.OnControlsReady += OnControlsReady;

        // Subscribes before hiding, so the handler is registered while the object is inactive.
        if (this.startDisabling)
        {
            //desativar primeiro
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        GameEvents.instance.OnControlsReady -= OnControlsReady;
    }

    public void OnControlsReady()
    {
        // With firstTimeOnly set, it shows only when IsTheSameScene() is false.
        if (!this.firstTimeOnly || !SceneManager.IsTheSameScene())
        {
            gameObject.SetActive(true);
        }
    }
}
