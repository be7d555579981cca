// Stand-in for the Unity engine API: Mesh and MeshFilter (a mesh is only its bounds).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
					sharedMesh = new Mesh { name = gameObject.name };
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
