// Stand-in for the Unity engine API: Application (levels, URLs, quitting) on an Android phone.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate = 50;
		public static bool runInBackground;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isMobilePlatform
		{
			get { return true; }
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static string persistentDataPath
		{
			get { return Engine.DataPath; }
		}

		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}

		public static void OpenURL(string url)
		{
			Engine.Output("url: " + url);
		}

		public static void CaptureScreenshot(string filename)
		{
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}
}
