// Stand-in for the Unity engine (UnityEngine): LayerMask, a bit mask of layers, and the layer names.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The engine's built-in layers; the game's own names get 8, 9, ... in order of first use.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
		};
		static int nextLayer = 8;

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		// -1 for an empty name or when all 32 layers are taken, as for an undefined layer.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (layers)
			{
				if (!layers.TryGetValue(layerName, out int layer))
				{
					if (nextLayer > 31) return -1;
					layer = nextLayer++;
					layers.Add(layerName, layer);
				}
				return layer;
			}
		}
	}
}
