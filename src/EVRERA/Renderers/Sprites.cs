/*
 * Applies a CustomAppearance's color and material changes to the SpriteRenderers found under a
 * root object. Nothing happens when neither change is turned on.
 */
using UnityEngine;

namespace EVRERA.Renderers
{
	public static class Sprites {

		public static void ApplyInChildren(GameObject root, CustomAppearance customAppear) {
			if (customAppear.enabled) {
				SpriteRenderer[] world = root.GetComponentsInChildren<SpriteRenderer>();
				if (world != null) {
					foreach (SpriteRenderer renderer in world) {
						if (customAppear.changeColor) {
							// Pure white sprites take the new color directly, while tinted ones
							// are averaged with it. For example, red (1,0,0,1) with blue (0,0,1,1)
							// gives (0.5,0,0.5,1).
							if (renderer.color == Color.white) {
								renderer.color = customAppear.color;
							} else {
								renderer.color = Color.Lerp(renderer.color, customAppear.color, 0.5f);
							}
						}
						if (customAppear.changeMaterial) {
							renderer.material = customAppear.material;
						}
					}
				}
			}
		}
		
	}
}
