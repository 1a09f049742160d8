/*
 * Binds the main menu's AUDIO option to the master volume, where a selected AUDIO option means
 * muted. Options are read in Start and saved when this object is destroyed.
 */
using UnityEngine;

public class _MAIN_MENU_OPTIONS : MonoBehaviour
{
    public OPTIONS_CONTAINER optionsAudio;
    public AudioListenerUpdater audioListenerUpdater;
    private GameOptions playerOptions;

    void Start()
    {
        if (null == this.audioListenerUpdater)
        {
            throw new UnityException("[audioListenerUpdater] em _MAIN_MENU_OPTIONS");
        }

        this.LoadData();
    }

    private void LoadData()
    {
        this.playerOptions = GameData.PlayerOptions;
    }

    private bool flagFirstUpdate = true;
    void Update()
    {
        // Setup waits for the first Update so the container's Start has already gathered its
        // controls. The selection is restored while the container is still inactive, so it raises
        // no event, and only then are events subscribed and the container activated.
        if (this.flagFirstUpdate)
        {
            this.flagFirstUpdate = false;

            this.RefreshVisualControls();
            this.SignEvents();
            this.ActivateControls();
        }
    }

    private void SignEvents()
    {
        // Audio
        if (null != this.optionsAudio)
        {
            this.optionsAudio.OnOptionChangeEvent += this.OnAudioOption_MasterVolume;
        }
    }

    private void ActivateControls()
    {
        if (null != this.optionsAudio)
        {
            this.optionsAudio.ContainerActive = true;
        }
    }

    private void RefreshVisualControls()
    {
        this.RefreshVisualControls_Audio();
    }

    private void RefreshVisualControls_Audio()
    {
        if (null != this.optionsAudio)
        {
            // Any positive master volume leaves AUDIO unselected, and zero or less selects it.
            bool masterOn = this.playerOptions.volume.Master > 0f;
            if (! masterOn)
            {
                this.optionsAudio.SetSelected("AUDIO");
            }
        }
    }

    public void OnAudioOption_MasterVolume(IOptionControl optionChanged)
    {
        if (optionChanged.GetOptionKey() == "AUDIO")
        {
            // Selecting sets master to 0 and deselecting sets it to 1, whatever the earlier level
            // was. The audio listeners get the matching on or off flag.
            this.playerOptions.volume.Master = optionChanged.IsSelected ? 0f : 1f;
            Debug.Log("playerOptions.volume.Master=" + playerOptions.volume.Master.ToString());

            this.audioListenerUpdater.UpdateAudioListenersVolume(!optionChanged.IsSelected);
        }
    }

    private void OnDestroy()
    {
        GameData.SavePlayerOptions();
    }
}
