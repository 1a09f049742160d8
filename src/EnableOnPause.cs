using UnityEngine;

public class EnableOnPause : MonoBehaviour
{
    /// <summary>
    /// Assume that the gameobject as disabled at first
    /// </summary>
    public bool startDisabling = true;

    // Use this for initialization
    void Start()
    {
        GameEvents.instance.OnPause += OnPause;
        GameEvents.instance.OnResume += OnResume;

        // Set startDisabling to false to leave the object visible until the first resume.
        if (this.startDisabling)
        {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        GameEvents.instance.OnPause -= OnPause;
        GameEvents.instance.OnResume -= OnResume;
    }

    public void OnPause()
    {
        // The object is shown while paused and hidden again on resume, with no first-time check.
        this.gameObject.SetActive(true);
    }

    public void OnResume()
    {
        this.gameObject.SetActive(false);
    }



}
