using UnityEngine;

/// <summary>
/// This behavior will destroy the gameObject when the game is Paused
/// </summary>
public class DestroyOnPause : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GameEvents.instance.OnPause += OnPause;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnPause -= OnPause;
    }

    public void OnPause()
    {
        // The whole GameObject is destroyed on the first pause, so it cannot come back on resume.
        Destroy(gameObject);
    }
}
