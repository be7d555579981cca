// Stand-in for the Unity engine API: Application (levels, URLs, screenshots, quitting) on an Android phone.
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;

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

		static string screenshot;

		// As in Unity, the file is written in the data folder once the frame is drawn (Engine.Frame calls WriteScreenshot).
		public static void CaptureScreenshot(string filename)
		{
			screenshot = filename;
		}

		// Nothing is drawn, so the screenshot is a blank PNG of the screen's size: 8-bit grey, each row filter 0 and zeros.
		internal static void WriteScreenshot()
		{
			if (screenshot == null)
				return;
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
				z.Write(new byte[Screen.height * (Screen.width + 1)]);
			byte[] header = { 0, 0, 0, 0, 0, 0, 0, 0, 8, 0, 0, 0, 0 };
			BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
			BinaryPrimitives.WriteInt32BigEndian(new System.Span<byte>(header, 4, 4), Screen.height);
			using (FileStream f = File.Create(Path.Combine(Engine.DataPath, screenshot)))
			{
				f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
				Chunk(f, "IHDR", header);
				Chunk(f, "IDAT", pixels.ToArray());
				Chunk(f, "IEND", new byte[0]);
			}
			screenshot = null;
		}

		// A PNG chunk: length, type, data and the CRC-32 of type and data.
		static void Chunk(Stream f, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length], word = new byte[4];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
			f.Write(word);
			f.Write(body);
			BinaryPrimitives.WriteUInt32BigEndian(word, Crc32.HashToUInt32(body));
			f.Write(word);
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}
}
