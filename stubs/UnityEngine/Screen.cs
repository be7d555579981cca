// Stand-in for the Unity engine API: Screen (a 720 x 1280 portrait phone).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 720; }
		}

		public static int height
		{
			get { return 1280; }
		}

		public static float dpi
		{
			get { return 320f; }
		}
	}
}
