using UnityEngine;

/// <summary>
/// This behavior will destroy the gameObject when the Level is Finished
/// </summary>
public class DestroyOnFinish : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GameEvents.instance.OnFinishLevel += OnFinishLevel;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnFinishLevel -= OnFinishLevel;
    }

    public void OnFinishLevel(float levelFinishTime)
    {
        // The whole GameObject is destroyed, not only this component, and OnDestroy then
        // unsubscribes.
        Destroy(gameObject);
    }
}
