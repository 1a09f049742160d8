using UnityEngine;

public class ActionChangeAmbientLight : ActionGeneric
{

	/// <summary>Tempo que isso vai durar. Se 0 o tempo será instantâneo.</summary>
	public float smoothTime;

	public Color finalColor;

	private Color initialColor = Color.white;
	private float startTime;

	void OnEnable ()
	{
		// The fade starts from whatever the ambient light is now, not from a fixed color.
		initialColor = RenderSettings.ambientLight;
		startTime = Time.realtimeSinceStartup;
	}

	void Update ()
	{		
		float deltaTime = Time.realtimeSinceStartup - startTime;

		// Stops once smoothTime has passed, applying finalColor exactly.
		if (deltaTime > this.smoothTime) {
			RenderSettings.ambientLight = finalColor;
			this.enabled = false;
			return;
		}
		
		// With smoothTime 4, 1 s in gives a factor of 0.25.
		float factor = Mathf.InverseLerp (0, this.smoothTime, deltaTime);
		Color newColor = Color.Lerp (initialColor, finalColor, factor);
		
		RenderSettings.ambientLight = newColor;
		
	}

	public override void Execute ()
	{
		// Enabling calls OnEnable, which records the start color and time.
		this.enabled = true;
		
	}

}
