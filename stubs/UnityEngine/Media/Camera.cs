// Stand-in for the Unity engine (UnityEngine): Camera, with real screen/world math from its transform,
// orthographicSize or fieldOfView and the Screen size. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float NearClipPlane = 0.3f;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		/// <summary>Vertical field of view, in degrees.</summary>
		public float fieldOfView { get; set; } = 60f;
		/// <summary>Viewport rect, in parts of the screen.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>Obsolete-as-error in the engine; the game reads it once (LevelClickMonitor).</summary>
		public bool isOrthoGraphic { get { return orthographic; } }

		public float aspect
		{
			get { return (rect.width * Screen.width) / (rect.height * Screen.height); }
		}

		/// <summary>The enabled camera tagged "MainCamera", else the first enabled camera, else null.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				foreach (Camera camera in cameras)
					if (camera.gameObject.tag == "MainCamera")
						return camera;
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		/// <summary>The enabled cameras of active objects.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
					if (camera.enabled && camera.gameObject.activeInHierarchy)
						list.Add(camera);
				return list.ToArray();
			}
		}

		/// <summary>Screen point (pixels, origin bottom-left; z = distance from the camera plane) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ToWorld(ScreenToViewport(position), position.z);
		}

		/// <summary>Ray from the near plane through the screen point, along the view.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewport(position);
			Vector3 origin = ToWorld(viewport, NearClipPlane);
			Vector3 direction = orthographic
				? transform.rotation * Vector3.forward
				: (origin - transform.position).normalized;
			return new Ray(origin, direction);
		}

		Vector3 ScreenToViewport(Vector3 position)
		{
			Rect r = rect;
			float x = (position.x - r.x * Screen.width) / (r.width * Screen.width);
			float y = (position.y - r.y * Screen.height) / (r.height * Screen.height);
			return new Vector3(x, y, position.z);
		}

		// Viewport (0..1) at distance z in front of the camera, to world space.
		Vector3 ToWorld(Vector3 viewport, float z)
		{
			float halfHeight = orthographic
				? orthographicSize
				: z * System.MathF.Tan(fieldOfView * 0.5f * System.MathF.PI / 180f);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((viewport.x * 2f - 1f) * halfWidth, (viewport.y * 2f - 1f) * halfHeight, z);
			return transform.position + transform.rotation * local;
		}
	}
}
