// Stand-in for the Unity engine API: Texture, Texture2D, RenderTexture, Sprite (blank images of a size).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> pool = new List<RenderTexture>();

		public int depth;

		public RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
		{
			RenderTexture t = pool.Find(p => p != null && p.width == width && p.height == height && p.depth == depthBuffer);
			if (t == null)
				return new RenderTexture(width, height, depthBuffer) { name = "TempBuffer" };
			pool.Remove(t);
			return t;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !pool.Contains(temp))
				pool.Add(temp);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect = new Rect(0, 0, 64, 64);
		public float pixelsPerUnit = 100f;

		public Bounds bounds
		{
			// Centred on the origin whatever the pivot, since Create ignores its pivot argument.
			// Unity offsets the bounds by the sprite's pivot.
			get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}
}
