using UnityEngine;

/// <summary>
/// This behavior will enable the gameObject when the Level is Finished
/// </summary>
public class EnableOnFinish : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GameEvents.instance.OnFinishLevel += OnFinishLevel;
        // The object is hidden right after subscribing and is shown only when the level finishes.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        GameEvents.instance.OnFinishLevel -= OnFinishLevel;
    }

    void OnFinishLevel(float levelFinishTime)
    {
        gameObject.SetActive(true);
    }
}
