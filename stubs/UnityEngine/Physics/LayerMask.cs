// Stand-in for the Unity engine API: LayerMask (Unity's built-in layers, the game's own from 8 on).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
		static readonly List<string> layers = new List<string>(names);
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int i = layers.IndexOf(layerName);
			// An unknown name becomes a new layer here; Unity returns -1 for it.
			if (i < 0 && layers.Count < 32)
			{
				layers.Add(layerName);
				i = layers.Count - 1;
			}
			return i;
		}
	}
}
