/*
 * Holds compile-time debug switches and tunable values, including camera zoom offsets chosen from
 * the camera's aspect ratio by a table lookup.
 */
using UnityEngine;

using System.Collections.Generic;

namespace TelleVia
{
public static class GameConfig
{
	#region debug

	public const	bool			ForceTraceLog = false;
	public const	bool			storyEnabled = true;  //Se true habilita novo modulo de história
	public const	bool			Teste_EnableAllLevels = false;	// >>>>>> LIBERAR TODOS OS NÍVEIS (APENAS PARA TESTE)

	#endregion

	#region effects

	public static class Effects
	{
		public static class WheelSkidding
		{
			public static float			worldVelocityZ = 0;
			public static float			rndVelocityZ = 0;
		}
	}

	#endregion



	#region [O:]Camera

	public static class Camera
	{
		public static float 		offsetZoom_OnPlaying = 0;
		public static float 		offsetZoom_Menu = 0;


		/// <summary>
		/// Keys are upper bounds on the aspect ratio, kept in ascending order by the sorted
		/// dictionary.
		/// </summary>
		static SortedDictionary<float, float>	zoomOffsetByAspect_Playing = new SortedDictionary<float, float>();
		static SortedDictionary<float, float>	zoomOffsetByAspect_Menu = new SortedDictionary<float, float>();

		static void DefineZoomOffsetByCameraAspect_Playing()
		{
			// Indexer assignment overwrites these keys, so calling the definition again does not
			// grow the table.
			zoomOffsetByAspect_Playing[1.4f] = -6.0f; // 1200 x 854
			zoomOffsetByAspect_Playing[1.55f] = -4.5f; // 1280 x 800
		}

		static void DefineZoomOffsetByCameraAspect_Menu()
		{
			zoomOffsetByAspect_Menu[1.4f] = -1.5f; // 1200 x 854
			zoomOffsetByAspect_Menu[1.55f] = -10f; // 1280 x 800
		}

		static float GetZoomOffsetForCameraAspect(UnityEngine.Camera camera, SortedDictionary<float, float> zoomOffsetByAspect)
		{
			float zoomOffset = 0.0f;
			float cameraAspect = camera.aspect;
			// Walks keys in ascending order and takes the first bound at or above the aspect: with
			// aspect 1.5 the playing table skips 1.4 and gives -4.5, and any aspect above 1.55
			// matches nothing and keeps 0.
			foreach(KeyValuePair<float, float> pair in zoomOffsetByAspect)
			{
				float budgetAspect = pair.Key;
				if (cameraAspect <= budgetAspect)
				{
					zoomOffset = pair.Value;
					break;
				}
			}

			return zoomOffset;
		}

		public static void DefineCustomZoomOffsetBasedOnCameraAspect(UnityEngine.Camera camera)
		{			
			// The tables are filled here, so both offsets stay at 0 until this runs with a camera.
			DefineZoomOffsetByCameraAspect_Menu();
			DefineZoomOffsetByCameraAspect_Playing();

			offsetZoom_OnPlaying 	= GetZoomOffsetForCameraAspect(camera, zoomOffsetByAspect_Playing);
			offsetZoom_Menu 		= GetZoomOffsetForCameraAspect(camera, zoomOffsetByAspect_Menu);
		}
	}

	#endregion
}
}
