// Stand-in for the Unity engine (UnityEngine): Renderer, SpriteRenderer, Material, MaterialPropertyBlock,
// Texture, Texture2D, Sprite, TextMesh, Light, RenderSettings, SortingLayer, QualitySettings. They hold and answer
// their values; nothing is drawn and art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _material;
		// Replaced, never changed in place, so an Instantiate copy does not share it.
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }

		/// <summary>Drawn when enabled on an active object (no culling here).</summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}

		public Material[] materials { get { return new Material[] { material }; } }

		/// <summary>A unit box at the transform's position, scaled by the world scale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent)
					scale = Vector3.Scale(scale, t.localScale);
				return new Bounds(transform.position, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), System.Math.Abs(scale.z)));
			}
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			dest.colors.Clear();
			foreach (KeyValuePair<string, Color> pair in _colors)
				dest.colors[pair.Key] = pair.Value;
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			_colors = new Dictionary<string, Color>(properties.colors);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Material : Object
	{
	}

	public class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Light : Behaviour
	{
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = DefaultAmbient;

		static Color DefaultAmbient { get { return new Color(0.2f, 0.2f, 0.2f, 1f); } }

		internal static void Reset()
		{
			ambientLight = DefaultAmbient;
		}
	}

	public struct SortingLayer
	{
		// Default's id is 0; the game's own names get 1, 2, ... in order of first use.
		static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "Default", 0 } };

		public static int NameToID(string name)
		{
			lock (ids)
			{
				if (!ids.TryGetValue(name, out int id))
				{
					id = ids.Count;
					ids.Add(name, id);
				}
				return id;
			}
		}
	}

	public static class QualitySettings
	{
		static int level = 2;

		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}

		internal static void Reset()
		{
			level = 2;
		}
	}
}
