/*
 * Switches the screen between landscape auto-rotation and the orientation seen on the first call.
 * Portrait auto-rotation is turned off on every call. The static fields hold the first orientation
 * between calls, and any exception from the screen settings is logged rather than rethrown.
 */
using UnityEngine;

namespace AlnoRo.Screen
{
	public static class Orientation {
		/// <summary>
		/// Makes sure originalOrientation is captured only once, before this class changes
		/// anything.
		/// </summary>
		private static bool firstTime = true;
		private static ScreenOrientation originalOrientation = ScreenOrientation.Landscape;

		public static void SetScreenAutoRotate(bool enable){
			if (firstTime){
				firstTime = false;
				originalOrientation = UnityEngine.Screen.orientation;
			}

			if (enable){
				try{
					UnityEngine.Screen.orientation = ScreenOrientation.AutoRotation;
					UnityEngine.Screen.autorotateToLandscapeLeft = true;
					UnityEngine.Screen.autorotateToLandscapeRight = true;
				} catch (System.Exception e) {
					Debug.Log ("Erro ao habilitar o AutoRotate");
					Debug.Log (e.Message);
				}
			}else { // disable
				try{
					// Restores the orientation recorded on the first call. If that first call was
					// itself a disable, this is simply the orientation that was current then.
					UnityEngine.Screen.orientation = originalOrientation;
				} catch (System.Exception e) {
					Debug.LogFormat("Erro ao RESETAR o AutoRotate para [{0}]",originalOrientation.ToString ());
					Debug.Log (e.Message);
				}
			}


			// Runs after either branch, so portrait stays out of auto-rotation whichever mode is
			// chosen.
			try{
				UnityEngine.Screen.autorotateToPortrait = false;
				UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
			} catch (System.Exception e) {
				Debug.LogFormat ("Orientation: Erro ao setar o autorotate autorotateToPortrait = false");
				Debug.Log (e.Message);
			}
		}
	}
}
