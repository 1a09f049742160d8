/*
 * One selectable option. Select records the state, tells the registered listener and plays a
 * chime, while Update keeps visibleOnSelected shown exactly when the option is selected. Start
 * requires the indicator and an option key, then hides the indicator. A selection made before
 * Start is shown again by the next Update.
 */
using UnityEngine;

public class OptionControl : MonoBehaviour, IOptionControl
{
    public string optionKey;
    public GameObject visibleOnSelected;
    public AudioSource soundEffect;
    public bool playSoundOnUnchecked;
	public string containerID = string.Empty;

    private bool _selected;
    private IOnOptionChangedListener _onOptionChangedListener;

    void Start()
    {
        if (null == this.visibleOnSelected)
        {
            throw new UnityException("[OptionControl] precisa de um [visibleOnSelected]");
        }

        if (string.IsNullOrEmpty(this.optionKey))
        {
            throw new UnityException("[OptionControl] precisa de um [optionKey]");
        }

        this.visibleOnSelected.SetActive(false);
    }

	void Update ()
	{
        this.UpdateVisibleControl();
	}

    private void UpdateVisibleControl()
    {
        // This compares with activeInHierarchy, so while a parent is inactive and the option is
        // selected, SetActive(true) is called again every frame.
        if (this._selected && (!this.visibleOnSelected.activeInHierarchy))
        {
            this.visibleOnSelected.SetActive(true);
        }
        else
            if ((!this._selected) && this.visibleOnSelected.activeInHierarchy)
            {
                this.visibleOnSelected.SetActive(false);
            }
    }

    public void EnableSoundEffects(bool flagEnable)
    {
        if (this.soundEffect != null)
        {
            this.soundEffect.enabled = flagEnable;
        }
    }


    #region IOptionControl IMPLEMENTED

    public string GetContainerID()
    {
        return this.containerID;
    }

    public string GetOptionKey()
    {
        return this.optionKey;
    }

    public void Select(bool selected)
    {
        // Repeating the current state does nothing: there is no listener call and no sound.
        if (this._selected != selected)
        {
            this._selected = selected;

            if (this._onOptionChangedListener != null)
            {
                // The listener is told after the new state is stored, so IsSelected already
                // returns the new value inside its handler.
                this._onOptionChangedListener.OnOptionChange(this);
            }

            // The chime needs an enabled source, which the container switches through
            // EnableSoundEffects. A deselection chimes only when playSoundOnUnchecked is set.
            if (null != this.soundEffect && this.soundEffect.enabled)
            {
                // Play chime
                if (this._selected || this.playSoundOnUnchecked)
                {
                    this.soundEffect.Play();
                }
                    
            }
        }
    }



    public bool IsSelected
    {
        get { return this._selected; }
    }

    public void SetListener(IOnOptionChangedListener listener)
    {
        this._onOptionChangedListener = listener;
    }

    #endregion
}
