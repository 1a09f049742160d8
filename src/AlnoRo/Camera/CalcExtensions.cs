/*
 * Derives a camera's horizontal field of view in degrees as 2·atan(tan(vertical/2)·aspect); at
 * aspect 1 it equals the vertical value.
 */
using UnityEngine;

namespace AlnoRo.Camera
{
	/**
	 * Funcoes para calculos relativos a camera
	 */
	public static class CalcExtensions 
	{
		public static float FieldOfView_Horizontal(this UnityEngine.Camera camera)
		{
			float vFOVRad = camera.fieldOfView * Mathf.Deg2Rad;
			float hFOVRad = 2 * Mathf.Atan( Mathf.Tan( vFOVRad / 2 ) * camera.aspect );
			float hFOV = Mathf.Rad2Deg * hFOVRad;
			return hFOV;
		}
	}
}
