/*
 * Car light whose sprite and material are swapped for day or night once the level controller has
 * finished starting, and whose renderer can be switched on and off.
 */
using UnityEngine;

public class LightPart : CarPart {

	public Material materialForDay = null;
	public Material materialForNight = null;

	public Sprite spriteForDay = null;
	public Sprite spriteForNight = null;

	/// <summary>
	/// Cached in Awake; the switching methods do nothing when the object had no Renderer.
	/// </summary>
	protected Renderer renderer;

	override protected void Awake ()
	{
		base.Awake ();

		this.renderer = this.gameObject.GetComponent<Renderer>();

		// The period is applied only after the level controller finishes Start, when DayPeriod is
		// known. Subscribed in Awake: the vehicle's parts are made during that Start and their own
		// Start comes after the event.
		GameEvents.instance.OnLevelControllerStartMethodFinished += OnLevelControllerStartFinished;
	}
	
	override protected void Start ()
	{
		base.Start();
	}

	void OnDestroy()
	{
		// Removes the handler from the shared event so it is not called on a destroyed part.
		GameEvents.instance.OnLevelControllerStartMethodFinished -= OnLevelControllerStartFinished;
	}

	void OnLevelControllerStartFinished ()
	{
		this.ApplyPropertiesForCurrentPeriod();
	}
	
	void ApplyPropertiesForCurrentPeriod()
	{
		if(GameFlags.LevelController != null)
		{
			// Only sprite renderers are handled. Night selects the night assets; every other
			// period selects the day ones.
			SpriteRenderer spriteRenderer = this.GetComponent<Renderer>() as SpriteRenderer;

			if(spriteRenderer != null)
			{
				if(GameFlags.LevelController.DayPeriod == DayPeriod.Night)
				{
					if(this.materialForNight != null)
					{
						spriteRenderer.material = this.materialForNight;
					}

					// The sprite is assigned even when its field is null, while a null material
					// keeps the current one.
					spriteRenderer.sprite = this.spriteForNight;

				}
				else
				{
					if(this.materialForDay != null)
					{
						spriteRenderer.material = this.materialForDay;
					}

					spriteRenderer.sprite = this.spriteForDay;
				}
			}	
		}
	}

	public void Toggle()
	{
		if(null != this.renderer)
		{
			this.renderer.enabled = !this.renderer.enabled;
		}
	}

	public void TurnOn()
	{
		if(this.renderer != null)
		{
			this.renderer.enabled = true;
		}
	}

	public void TurnOff()
	{
		if(this.renderer != null)
		{
			this.renderer.enabled = false;
		}
	}

	public void Show(bool show)
	{
		if(this.renderer != null)
		{
			this.renderer.enabled = show;
		}
	}
}
