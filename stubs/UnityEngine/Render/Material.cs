// Stand-in for the Unity engine API: Material and Shader (property holders; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public int renderQueue = 2000;

		/// <summary>
		/// Any name yields a shader, made and cached the first time it is asked for. Unity returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null)
				found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		int queue = -1;
		internal Renderer owner;

		public Shader shader;

		public Material()
		{
			colors["_Color"] = Color.white;
		}

		public Material(Shader shader) : this()
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			queue = source.queue;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public int renderQueue
		{
			get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; }
			set { queue = value; }
		}

		static T Get<T>(Dictionary<string, T> d, string key, T fallback)
		{
			T v;
			return d.TryGetValue(key, out v) ? v : fallback;
		}

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return Get(colors, name, Color.clear); }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return Get(floats, name, 0f); }
		public void SetInt(string name, int value) { floats[name] = value; }
		public int GetInt(string name) { return (int)Get(floats, name, 0f); }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { return Get(textures, name, null); }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(offsets, name, Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
		public Vector2 GetTextureScale(string name) { return Get(scales, name, Vector2.one); }
		/// <summary>
		/// Always returns true and sets up nothing. Unity activates the pass for the GL calls that
		/// follow.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}
}
