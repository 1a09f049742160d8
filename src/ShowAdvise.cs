/*
 * Shows the renderer for a set span of real seconds, then hides it and disables this component
 * until ShowDuring is called again.
 */
using UnityEngine;

public class ShowAdvise : MonoBehaviour
{
	public float _startTime = 0;
	public float _time = 0;
	Renderer _renderer = null;

	void Awake()
	{
		_renderer = gameObject.GetComponent<Renderer> ();
		
	}

	// Use this for initialization
	void Start ()
	{
		_renderer.enabled = false;
		enabled = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Real time ignores Time.timeScale, so the countdown keeps running even when the game is
		// paused.
		if (Time.realtimeSinceStartup - _startTime > _time) {
			_renderer.enabled = false;
			enabled = false;
		}
	}

	public void ShowDuring(float time)
	{
		_startTime = Time.realtimeSinceStartup;
		_time = time;
		_renderer.enabled = true;
		enabled = true;
	}

}
