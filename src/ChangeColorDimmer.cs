/*
 * Fades a sprite's color from initialColor to finalColor over smoothTime seconds of real time. The
 * fade restarts each time the component is enabled, and the component disables itself when done.
 */
using UnityEngine;

public class ChangeColorDimmer : MonoBehaviour
{

	public float smoothTime;
	public Color initialColor = Color.white;
	public Color finalColor = Color.white;
	private float timeFactor;
	private float _startTime;
	private SpriteRenderer spriteRenderer;

	void Awake ()
	{
		if (GetComponent<Renderer> () == null) {
			throw new UnityException ("O script [ChangeColorDimmer] so pode ser usado em objetos com Renderer");
		}
		
		spriteRenderer = GetComponent<Renderer> () as SpriteRenderer;
		
		// Throws unless the object's renderer is a SpriteRenderer, because only that type exposes
		// the color set below.
		if (spriteRenderer == null) {
			throw new UnityException ("O script [ChangeColorDimmer] so pode ser usado em objetos com spriteRenderer");
		}
	}

	void OnEnable ()
	{
		_startTime = Time.realtimeSinceStartup;
	}

	void Update ()
	{
		// For example, smoothTime 2 with 0.5 s elapsed gives 0.25, a quarter of the way to
		// finalColor.
		timeFactor = (Time.realtimeSinceStartup - _startTime) / smoothTime;
		if (timeFactor >= 1) {
			this.enabled = false;
			// Sets finalColor exactly, since the factor usually overshoots 1 on the last frame.
			spriteRenderer.color = finalColor;
		} else {
			spriteRenderer.color = Color.Lerp (initialColor, finalColor, timeFactor);
		}
	}

}
