/*
 * Toggle lamp. Each filtered touch flips flagOn, and Apply brings the light, the effect object and
 * the sprite into line with that flag. Apply then runs either the on list or the off list of
 * actions.
 */
using UnityEngine;
using System.Collections.Generic;

public class LampButton : TouchablePhaseFiltered
{
    public List<ActionGeneric> turnOnActions = new List<ActionGeneric>();
    public List<ActionGeneric> turnOffActions = new List<ActionGeneric>();
	public Light		light;
	public SpriteRenderer lampSpriteRenderer;
	public Sprite		lampSpriteOn;
	public Sprite		lampSpriteOff;
	public GameObject	effectOn;
	public bool			flagOn;
    public AudioSource audioEffect;
    public bool applyOnAwake = true;

    protected override void Awake()
    {
        base.Awake();

        // Applying on Awake starts the scene in the state stored in flagOn, not in whatever state
        // the components were set to.
        if (this.applyOnAwake)
        {
            this.Apply();
        }
    }

	override public void TouchingFiltered(TouchInfo touch)
	{
		this.flagOn = !this.flagOn;
		this.Apply();
	}
	
	void Apply()
	{
		if(this.light != null)
		{
			this.light.enabled = this.flagOn;
		}

		if(this.effectOn != null)
		{
			this.effectOn.SetActive(this.flagOn);
		}

		if(this.lampSpriteRenderer != null)
		{
			// When the sprite for the current state is unassigned, the renderer keeps the sprite
			// it already shows.
			Sprite applySprite = this.flagOn ? this.lampSpriteOn : lampSpriteOff;
			if(null != applySprite)
			{
				this.lampSpriteRenderer.sprite = applySprite;
			}
		}

        this.ExecuteActions();
	}

    private void PlayAudioEffect()
    {
        if ((null != this.audioEffect) && (!this.audioEffect.isPlaying))
        {
            this.audioEffect.Play();
        }
    }

	private void ExecuteActions()
	{
		// Actions run on every Apply, including the one from Awake.
		List<ActionGeneric> actions = (this.flagOn ? this.turnOnActions : this.turnOffActions);
		foreach (ActionGeneric act in actions)
		{
            act.Execute();
		}
	}
}
