// Stand-in for the Unity engine API: Collision, ContactPoint, RaycastHit.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; internal set; }
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	/// <summary>
	/// Unity's RaycastHit also has transform and rigidbody, which this one lacks; use collider to
	/// reach them.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}
}
