/*
 * Hides its GameObject on pause and shows it again on resume, through handlers registered with
 * GameEvents in Start and removed on destroy.
 */
using UnityEngine;

public class DisableOnPause : MonoBehaviour
{
    /// <summary>
    /// Flag that ignore if its the second usage
    /// </summary>
	public bool firstTimeOnly;

    // Use this for initialization
    void Start()
    {
        GameEvents.instance.OnPause += OnPause;
        GameEvents.instance.OnResume += OnResume;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnPause -= OnPause;
        GameEvents.instance.OnResume -= OnResume;
    }

    public void OnPause()
    {
        // With firstTimeOnly set, both toggles are skipped whenever SceneManager.IsTheSameScene
        // returns true.
        if (!this.firstTimeOnly || !SceneManager.IsTheSameScene())
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OnResume()
    {
        if (!this.firstTimeOnly || !SceneManager.IsTheSameScene())
        {
            this.gameObject.SetActive(true);
        }
    }



}
