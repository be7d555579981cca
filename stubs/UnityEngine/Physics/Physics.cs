// Stand-in for the Unity engine API: Physics (plain: bodies move by velocity, colliders meet by world bounds, no solver).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;

			public Pair(Collider a, Collider b)
			{
				this.a = a; this.b = b;
			}

			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static readonly int[] layerMatrix = new int[32];
		static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>();

		static Physics()
		{
			Engine.OnReset += () =>
			{
				ignored.Clear();
				touching.Clear();
				gravity = new Vector3(0, -9.81f, 0);
			};
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
				ignored.Add(new Pair(collider1, collider2));
			else
				ignored.Remove(new Pair(collider1, collider2));
		}

		// The project's layer collision matrix: a set bit means the two layers do not meet
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				layerMatrix[layer1] |= 1 << layer2;
				layerMatrix[layer2] |= 1 << layer1;
			}
			else
			{
				layerMatrix[layer1] &= ~(1 << layer2);
				layerMatrix[layer2] &= ~(1 << layer1);
			}
		}

		static bool Ignores(int layer1, int layer2) { return (layerMatrix[layer1] & (1 << layer2)) != 0; }

		static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (Live(c))
					list.Add(c);
			return list;
		}

		// One fixed step: move the bodies, then raise the trigger and collision messages
		public static void Simulate(float dt)
		{
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
				if (r != null && r.gameObject.activeInHierarchy)
					r.Step(dt);
			ignored.RemoveWhere(p => p.a == null || p.b == null);

			List<Collider> cs = LiveColliders();
			int n = cs.Count;
			Bounds[] bounds = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			int[] layers = new int[n];
			for (int i = 0; i < n; i++)
			{
				layers[i] = cs[i].gameObject.layer;
				bounds[i] = cs[i].WorldBounds();
				bodies[i] = cs[i].attachedRigidbody;
			}
			Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
			List<Pair> order = new List<Pair>();
			int[] sweep = new int[n];
			for (int i = 0; i < n; i++)
				sweep[i] = i;
			Array.Sort(sweep, (p, q) => bounds[p].min.x != bounds[q].min.x ? bounds[p].min.x.CompareTo(bounds[q].min.x) : p.CompareTo(q));
			for (int s = 0; s < n; s++)
			{
				for (int e = s + 1; e < n && bounds[sweep[e]].min.x <= bounds[sweep[s]].max.x; e++)
				{
					int i = Math.Min(sweep[s], sweep[e]), j = Math.Max(sweep[s], sweep[e]);
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra != null && ReferenceEquals(ra, rb) || Ignores(layers[i], layers[j]) || !bounds[i].Intersects(bounds[j]))
						continue;
					bool trigger = cs[i].isTrigger || cs[j].isTrigger;
					bool sends = trigger ? ra != null || rb != null : ra != null && !ra.isKinematic || rb != null && !rb.isKinematic;
					Pair p = new Pair(cs[i], cs[j]);
					if (!sends || ignored.Contains(p) || !Overlap(cs[i], bounds[i], cs[j], bounds[j]))
						continue;
					now[p] = trigger;
					order.Add(p);
				}
			}

			List<KeyValuePair<Pair, bool>> ended = new List<KeyValuePair<Pair, bool>>();
			foreach (KeyValuePair<Pair, bool> kv in touching)
			{
				bool t;
				if (!now.TryGetValue(kv.Key, out t) || t != kv.Value)
					ended.Add(kv);
			}
			Dictionary<Pair, bool> before = touching;
			touching = now;
			foreach (Pair p in order)
			{
				bool t, was = before.TryGetValue(p, out t) && t == now[p];
				Send(p, now[p], was ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<Pair, bool> kv in ended)
				if (Live(kv.Key.a) && Live(kv.Key.b))
					Send(kv.Key, kv.Value, "Exit");
		}

		static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			// Shapes are tested only through world axis-aligned bounds (and sphere distance), so
			// rotated boxes touch sooner than in Unity, which tests the real shapes.
			if (sa == null && sb == null)
				return true;
			if (sa != null && sb != null)
				return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
			SphereCollider sphere = sa ?? sb;
			Bounds box = sa != null ? bb : ba;
			Vector3 c = sphere.WorldCenter;
			return (Vector3.Min(Vector3.Max(c, box.min), box.max) - c).magnitude <= sphere.WorldRadius;
		}

		static void Send(Pair p, bool trigger, string phase)
		{
			if (p.a == null || p.b == null)
				return;
			Collision ca = null, cb = null;
			if (!trigger)
			{
				ca = Hit(p.a, p.b, phase, 1);
				cb = Hit(p.b, p.a, phase, -1);
			}
			string method = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Deliver(p.a, method, trigger ? (object)p.b : ca);
			Deliver(p.b, method, trigger ? (object)p.a : cb);
		}

		// Unity sends to the collider's object and to its rigidbody's object
		static void Deliver(Collider self, string method, object arg)
		{
			if (self == null)
				return;
			GameObject go = self.gameObject;
			Rigidbody r = self.attachedRigidbody;
			Engine.Message(go, method, arg);
			if (r != null && r.gameObject != go)
				Engine.Message(r.gameObject, method, arg);
		}

		static Collision Hit(Collider self, Collider other, string phase, float tie)
		{
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 vs = rs != null ? rs.velocity : Vector3.zero, vo = ro != null ? ro.velocity : Vector3.zero;
			Collision c = new Collision { collider = other, relativeVelocity = vo - vs, contacts = new ContactPoint[0] };
			if (phase == "Exit")
				return c;
			Bounds a = self.WorldBounds(), b = other.WorldBounds();
			Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max), depth = hi - lo;
			int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
			Vector3 normal = Vector3.zero;
			float d = a.center[axis] - b.center[axis];
			if (d == 0)
				d = c.relativeVelocity[axis] != 0 ? c.relativeVelocity[axis] : tie;
			normal[axis] = d > 0 ? 1 : -1;
			// There is only one contact, at the centre of the two bounds' overlap, with its normal
			// along the shallowest axis; Unity reports the contact points its solver finds.
			c.contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal, thisCollider = self } };
			return c;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector3 normal;
				float t = c.Cast(origin, dir, out normal);
				if (t < 0 || t > best)
					continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
			}
			return found;
		}
	}
}
