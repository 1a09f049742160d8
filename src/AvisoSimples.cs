using UnityEngine;

/// <summary>
/// A simple notice in the level. It stays hidden until the LevelController shows it, closes after
/// maxTimeShow seconds of real time, and then tells the level, which shows the next one.
/// </summary>
public class AvisoSimples : MonoBehaviour
{
	/// <summary>
	/// Shown only when this is true; with no condition the notice is always shown.
	/// </summary>
	public ICondition condition = null;
	public float maxTimeShow = 3.0f;

	private float startTime;
	private Renderer[] renderers;

	void Awake()
	{
		renderers = gameObject.GetComponentsInChildren<Renderer>();
		SetVisible(false);
		// Disabled so Update does not run until Show.
		enabled = false;
	}

	void Update()
	{
		// Real time, so the notice still closes while the game is paused.
		if (Time.realtimeSinceStartup - startTime > maxTimeShow)
		{
			Close();
		}
	}

	public bool CheckConditions()
	{
		return condition == null || condition.Check();
	}

	public void Show()
	{
		startTime = Time.realtimeSinceStartup;
		SetVisible(true);
		enabled = true;
	}

	private void Close()
	{
		SetVisible(false);
		enabled = false;
		GameEvents.instance.Trigger_OnCloseAdvise(this);
	}

	private void SetVisible(bool visible)
	{
		foreach (Renderer r in renderers)
		{
			r.enabled = visible;
		}
	}
}
