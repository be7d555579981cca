// Stand-in for the Unity engine API: Renderer, MeshRenderer, SpriteRenderer (state holders; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
			}
		}

		// Unity hands out this renderer's own copy of a shared material the first time it is asked for.
		Material Own(int i)
		{
			Material m = sharedMaterials[i];
			if (m == null)
				m = new Material { name = gameObject.name };
			else if (m.owner == this)
				return m;
			else
				m = new Material(m) { name = m.name + " (Instance)" };
			m.owner = this;
			return sharedMaterials[i] = m;
		}

		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				return Own(0);
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Material[] r = new Material[sharedMaterials.Length];
				for (int i = 0; i < r.Length; i++)
					r[i] = Own(i);
				return r;
			}
			set { sharedMaterials = (Material[])value.Clone(); }
		}

		internal virtual Bounds LocalBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			// A MeshFilter with no mesh is given one here, with a unit-cube bounds, the same as
			// the fallback when there is no MeshFilter. In Unity a new empty mesh has zero-size
			// bounds.
			return f != null ? f.mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
		}

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 c = local.center, e = local.extents;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override Bounds LocalBounds()
		{
			return sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
		}
	}
}
