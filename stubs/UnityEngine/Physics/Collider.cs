// Stand-in for the Unity engine API: Collider, BoxCollider, SphereCollider.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		/// <summary>
		/// A subclass that does not override this gets zero-size bounds at its transform's
		/// position, so rays and overlaps treat it as a point.
		/// </summary>
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		// Distance along a normalized ray to the surface, or -1 when missed or when the origin is inside
		internal virtual float Cast(Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			Bounds b = WorldBounds();
			Vector3 lo = b.min, hi = b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i])
						return -1;
					continue;
				}
				float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
				if (t1 > t2)
				{
					float s = t1; t1 = t2; t2 = s;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					normal = Vector3.zero;
					normal[i] = dir[i] > 0 ? -1 : 1;
				}
				tmax = Math.Min(tmax, t2);
			}
			return tmin >= 0 && tmin <= tmax ? tmin : -1;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// As in Unity, a new box fits the object's mesh
		protected internal override void OnEngineAdded()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null)
			{
				center = filter.sharedMesh.bounds.center;
				size = filter.sharedMesh.bounds.size;
			}
		}

		internal override Bounds WorldBounds()
		{
			Vector3 e = size * 0.5f;
			// A rotated or sheared box becomes the axis-aligned box around its eight corners, so
			// rays and overlaps meet a larger shape than Unity's exact oriented box.
			Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override Bounds WorldBounds() { return new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius)); }

		internal override float Cast(Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			Vector3 c = WorldCenter, m = origin - c;
			float r = WorldRadius, b = Vector3.Dot(m, dir), k = m.sqrMagnitude - r * r, d = b * b - k;
			normal = Vector3.zero;
			if (k <= 0 || b > 0 || d < 0)
				return -1;
			float t = -b - (float)Math.Sqrt(d);
			normal = (origin + dir * t - c).normalized;
			return t;
		}
	}
}
