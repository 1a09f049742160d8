/*
 * Applies the player's master volume to Unity's global AudioListener once, after a delay timed in
 * real seconds from Start. Update polls until the delay passes; a positive master volume is
 * applied as is, otherwise the listener is muted.
 */
using UnityEngine;

public class AudioListenerUpdater : MonoBehaviour
{
    public bool  executeOnStart  =  false;
    public float waitToStart     =  0f;

    float startTime  =  0f;
    /// <summary>
    /// Cleared on the first run so volumes are applied at most once.
    /// </summary>
    bool  firstTime  =  true;

    void Start()
    {
        GameData.Tracer.Write("AudioListenerUpdater.Start()");
        this.startTime  =  Time.realtimeSinceStartup;
    }


    public void Update()
    {
        this.CheckUpdateOnStart();
    }

    public void CheckUpdateOnStart()
    {
        // Needs executeOnStart set; a delay of 0 still needs some elapsed time.
        if (this.firstTime && executeOnStart && (Time.realtimeSinceStartup - startTime) > waitToStart)
            {
                this.firstTime  =  false;

                GameData.Tracer.Write("AudioListenerUpdater.Update() -> atualizando volumes (ini)");

                bool isAudioEnabled  =  GameData.PlayerOptions.volume.Master  >  0.0f;

                GameData.Tracer.Write("AudioListenerUpdater.Update() -> [" +  (isAudioEnabled ? "on" : "off ") + "]");

                this.UpdateAudioListenersVolume(isAudioEnabled);

                GameData.Tracer.Write("AudioListenerUpdater.Update() -> atualizando volumes (end)");
            }
    }


    public void UpdateAudioListenersVolume(bool audioEnabled)
    {
        Debug.Log("EXECUTOU UpdateAudioListenersVolume: " + audioEnabled.ToString());

        GameData.Lock();

        try
        {
            // With Master 0.5 and true, volume becomes 0.5; false gives 0.
            AudioListener.volume  =  audioEnabled  ?  GameData.PlayerOptions.volume.Master  :  0f;
        }
        finally
        {
            GameData.Unlock();
        }
    }
}
