/*
 * At Awake, copies another renderer's material onto this object's renderer. When both are
 * SpriteRenderers, the tint color is copied as well. A missing source or target renderer leaves
 * everything unchanged.
 */
using UnityEngine;

public class CopyMaterialFrom : MonoBehaviour
{
	public Renderer otherRenderer;


	void Awake ()
	{
		if (otherRenderer != null) {
			Renderer renderer = gameObject.GetComponent<Renderer> ();
			if (renderer != null) {
				renderer.material = otherRenderer.material;
				if (renderer is SpriteRenderer && otherRenderer is SpriteRenderer) {
					((SpriteRenderer)renderer).color = ((SpriteRenderer)otherRenderer).color;
				}
			}

		}
	}
}
