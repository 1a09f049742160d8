/*
 * Connects the options scene's joystick and audio containers to the player's saved options. The
 * joystick container's option keys are numeric JoystickID values, and the audio container's MUSIC
 * option means music on. The first Update restores selections silently, then subscribes to events
 * and activates both containers. OnDestroy saves the options.
 */
using UnityEngine;

public class _SCENE_OPTIONS_LOGIC : MonoBehaviour
{
    public OPTIONS_CONTAINER optionsJoystick;
    public OPTIONS_CONTAINER optionsAudio;

    private MusicPlayer musicPlayer;
    private GameOptions playerOptions;
	
    void Start()
    {
        // The MusicPlayer child is only checked for presence here.
        this.musicPlayer = this.gameObject.GetComponentInChildren<MusicPlayer>();
        if (this.musicPlayer == null)
        {
            throw new UnityException("_SCENE_OPTIONS_LOGIC precisa de um gameObject filho MusicPlayer");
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
        // Waiting for the first Update lets each container's Start collect its controls before
        // SetSelected looks them up.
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
        // Joystick
        if (null != this.optionsJoystick)
        {
            // Only selections are handled, so a joystick option being deselected changes nothing.
            this.optionsJoystick.OnOptionSelectedEvent += this.OnJoystickOptionSelected;
        }

        // Audio
        if (null != this.optionsAudio)
        {
            this.optionsAudio.OnOptionChangeEvent += this.OnAudioOption_MusicChanged;
        }
    }

    private void ActivateControls()
    {
        if (null != this.optionsJoystick)
        {
            this.optionsJoystick.ContainerActive = true;
        }

        if (null != this.optionsAudio)
        {
            this.optionsAudio.ContainerActive = true;
        }
    }

    private void RefreshVisualControls()
    {
        this.RefreshVisualControls_Joystick();
        this.RefreshVisualControls_Audio();
    }

    private void RefreshVisualControls_Joystick()
    {
        if (this.optionsJoystick != null)
        {
            // The enum's numeric value becomes the key, so a JoystickID with value 2 selects the
            // control keyed "2".
            string joystickIdOptionKey = ((int)this.playerOptions.joystick.GetJoystickID()).ToString();
            this.optionsJoystick.SetSelected(joystickIdOptionKey);
        }
    }

    private void RefreshVisualControls_Audio()
    {
        float music = this.playerOptions.volume.Music;
        bool musicOn = music > 0f;
        if (null != this.optionsAudio)
        {
            // Music at zero leaves MUSIC unselected.
            if (musicOn)
            {
                this.optionsAudio.SetSelected("MUSIC");
            }
        }
    }

    public void OnJoystickOptionSelected(IOptionControl optionSelected)
    {
        try
        {
            // A key that is not an integer makes Convert throw FormatException, which is caught
            // below. The enum cast accepts any integer without checking that it names a member.
            int joyId = System.Convert.ToInt32(optionSelected.GetOptionKey());
            JoystickID joystickSelected = (JoystickID)joyId;
            this.playerOptions.joystick.SetJoystickID(joystickSelected);
        }
        catch (UnityException ue)
        {
            Debug.LogError("Erro ao CONVERTER o JOYSTICK selecionado para a ENUMERACAO DE JOYSTICKS");
            Debug.LogError(ue);
            // Either failure falls back to JOYSTICK_1_TouchScreen_TwoHands.
            this.playerOptions.joystick.SetJoystickID(JoystickID.JOYSTICK_1_TouchScreen_TwoHands);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Erro ao CONVERTER o JOYSTICK selecionado para a ENUMERACAO DE JOYSTICKS");
            Debug.LogError(e);
            this.playerOptions.joystick.SetJoystickID(JoystickID.JOYSTICK_1_TouchScreen_TwoHands);
        }
    }

    public void OnAudioOption_MusicChanged(IOptionControl optionChanged)
    {
        if (optionChanged.GetOptionKey() == "MUSIC")
        {
            // Selected sets music to full volume 1, and deselected sets it to 0.
            this.playerOptions.volume.Music = optionChanged.IsSelected ? 1f : 0f;
        }
    }

    private void OnDestroy()
    {
        // Options changed in this scene are written out when this object is destroyed.
        GameData.SavePlayerOptions();
    }
}
