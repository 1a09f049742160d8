/*
 * Editor-only tool. On its first Update, it gives every SpriteRenderer on a selected layer the
 * chosen material and color, skipping objects tagged SELFILLUMIN. Outside the editor, it destroys
 * its own GameObject at Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetAllSpriteRendererMaterial : MonoBehaviour
{
	public Material useMaterial;
	public LayerMask layerMask;
	public Color applyColor = Color.white;
	void Awake ()
	{
		if (!Application.isEditor) {
			Destroy (gameObject);
		}
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
		// Disabled first, so the scan runs only once each time the component is enabled.
		enabled = false;
		SpriteRenderer[] renderers = FindObjectsOfType<SpriteRenderer> ();
		if (renderers != null) {
			foreach (SpriteRenderer renderer in renderers) {
				if (renderer.gameObject.tag != GameTag.SELFILLUMIN) {
					// Layer test. For example, layer 8 is bit 1<<8 = 256, so the mask must include
					// 256.
					if ((layerMask.value & 1 << renderer.gameObject.layer) > 0) {
						renderer.material = useMaterial;
						renderer.color = applyColor;
					}
				}
			}
		}
	}
}
