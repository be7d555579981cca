// Stand-in for the Unity engine API: GL and Gizmos (immediate drawing, which draws nothing here).
namespace UnityEngine
{
	public static class GL
	{
		public const int TRIANGLES = 4, QUADS = 7, LINES = 1;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class Gizmos
	{
		public static Color color = UnityEngine.Color.white;

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
