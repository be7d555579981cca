// Stand-in for the Unity engine API: AndroidJavaClass and AndroidJavaObject (a phone, not a TV; sharing prints the shared text and image).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal object value;
		internal string action;
		internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		/// <summary>
		/// Unity creates a Java object of this class and passes every argument to its constructor;
		/// this stub only keeps the first argument as its value.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			value = args != null && args.Length > 0 ? args[0] : null;
		}

		/// <summary>
		/// Empty here; Unity's Dispose releases the Java object's reference.
		/// </summary>
		public void Dispose()
		{
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return As<T>(Invoke(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			InvokeStatic(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return As<T>(InvokeStatic(methodName, args));
		}

		public T GetStatic<T>(string fieldName)
		{
			return As<T>(Static(fieldName));
		}

		/// <summary>
		/// Always gives the default of T; Unity reads the named field of the Java object.
		/// </summary>
		public T Get<T>(string fieldName)
		{
			return default(T);
		}

		static T As<T>(object v)
		{
			if (v is T t)
				return t;
			if (v != null && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object", v);
			if (v is AndroidJavaObject o && o.value is T inner)
				return inner;
			return default(T);
		}

		object Invoke(string method, object[] args)
		{
			switch (method)
			{
				case "getContentResolver":
					return new AndroidJavaObject("android.content.ContentResolver");
				case "getSystemService":
					return new AndroidJavaObject("android.app.UiModeManager");
				case "getCurrentModeType":
					return 1;
				case "getPackageName":
					return "com.example.game";
				case "setType":
					return this;
				case "setAction":
					action = args[0] as string;
					return this;
				case "putExtra":
					extras[args[0] as string ?? ""] = args[1];
					return this;
				case "startActivity":
					AndroidJavaObject intent = args[0] as AndroidJavaObject;
					if (intent != null && intent.action == "android.intent.action.CHOOSER")
						intent = intent.value as AndroidJavaObject;
					if (intent != null && intent.action == "android.intent.action.SEND")
					{
						Engine.Output("share: " + (intent.extras.TryGetValue("android.intent.extra.TEXT", out object text) ? text : ""));
						string image = intent.extras.TryGetValue("android.intent.extra.STREAM", out object uri) ? (uri as AndroidJavaObject)?.value as string : null;
						if (image != null)
							Engine.Output("share: image " + (File.Exists(image) ? Path.GetFileName(image) : "missing"));
					}
					return null;
			}
			// Any method not named above gives null here; Unity calls the Java method, or throws
			// if none matches.
			return null;
		}

		object InvokeStatic(string method, object[] args)
		{
			switch (method)
			{
				case "getString":
					return args.Length > 1 && (args[1] as string) == "android_id" ? "a1b2c3d4e5f60708" : null;
				case "fromFile":
				case "parse":
					return new AndroidJavaObject("android.net.Uri", (args[0] as AndroidJavaObject)?.value ?? args[0]);
				case "createChooser":
					return new AndroidJavaObject("android.content.Intent", args[0]) { action = "android.intent.action.CHOOSER" };
			}
			return null;
		}

		object Static(string field)
		{
			switch (field)
			{
				case "currentActivity":
					return Activity;
				case "UI_MODE_SERVICE":
					return "uimode";
				case "UI_MODE_TYPE_NORMAL":
					return 1;
				case "UI_MODE_TYPE_TELEVISION":
					return 4;
				case "ACTION_SEND":
					return "android.intent.action.SEND";
				case "EXTRA_TEXT":
					return "android.intent.extra.TEXT";
				case "EXTRA_SUBJECT":
					return "android.intent.extra.SUBJECT";
				case "EXTRA_STREAM":
					return "android.intent.extra.STREAM";
			}
			return null;
		}

		static readonly AndroidJavaObject Activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
