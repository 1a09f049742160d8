/*
 * Positions this object relative to a camera, stretching only its horizontal offset by the change
 * in aspect ratio, once on Awake and only in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustedByCameraAspect: MonoBehaviour
{

		/** Cameras passadas por parametro */
		public Camera camera;

		public float originalAspect;
		public Vector3 originalRelativePosition;
		public float calcCurrentAspect;
		public float calcAspectChangesFactor;
		private bool initialized;

		void Awake ()
		{
				if (Application.isPlaying) {
						AdjustNow ();
				}
		}

		private void AdjustNow ()
		{
				if (camera != null) {
						calcCurrentAspect = camera.aspect;
						calcAspectChangesFactor = calcCurrentAspect / originalAspect;

						float newPosition_x = originalRelativePosition.x * calcAspectChangesFactor;
						float dif = newPosition_x - originalRelativePosition.x;
						// Adding the difference back leaves x at the original x times the factor,
						// so offset x 4 with aspects 1.5 to 1.8 (factor 1.2) becomes 4.8.
						Vector3 finalDisplacement = new Vector3 (originalRelativePosition.x + dif, originalRelativePosition.y, originalRelativePosition.z);
						gameObject.transform.position = camera.gameObject.transform.position + finalDisplacement;
				}
		}
}
