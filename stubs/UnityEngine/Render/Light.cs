// Stand-in for the Unity engine API: Light and RenderSettings (lighting values; nothing is lit).
namespace UnityEngine
{
	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogDensity;

		static RenderSettings()
		{
			Engine.OnReset += Defaults;
			Defaults();
		}

		static void Defaults()
		{
			fog = false;
			fogColor = Color.gray;
			fogDensity = 0.01f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}
}
