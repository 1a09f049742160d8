using UnityEngine;

/// <summary>
/// This behavior will desable the gameObject when the Level is Finished
/// </summary>
public class DisableOnFinish : MonoBehaviour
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

    void OnFinishLevel(float levelFinishTime)
    {
        // Disabling does not unsubscribe; the handler stays until the object is destroyed.
        this.gameObject.SetActive(false);
    }
}
