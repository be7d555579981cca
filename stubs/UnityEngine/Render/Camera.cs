// Stand-in for the Unity engine API: Camera (settings and a plain perspective or orthographic projection; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public enum CameraType
	{
		Game = 1,
		SceneView = 2,
		Preview = 4
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> enabledCameras = new List<Camera>();

		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		public CameraType cameraType = CameraType.Game;

		static Camera()
		{
			Engine.OnReset += () => enabledCameras.Clear();
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in enabledCameras)
					if (c != null && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		public static Camera current
		{
			// Gives main at any time, unlike Unity, which gives the camera that is rendering right
			// now, or null.
			get { return main; }
		}

		protected internal override void OnEngineEnable()
		{
			if (!enabledCameras.Contains(this))
				enabledCameras.Add(this);
		}

		protected internal override void OnEngineDisable()
		{
			enabledCameras.Remove(this);
		}

		protected internal override void OnEngineDestroy()
		{
			enabledCameras.Remove(this);
		}

		public int pixelWidth
		{
			// This is always the full target or screen width. Unity also scales it by the camera's
			// viewport rect, which this stub does not have.
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		public int pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public float aspect
		{
			get { return (float)pixelWidth / pixelHeight; }
		}

		public void Render()
		{
		}

		// Half the view's height and width at distance z in front of the camera.
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfSize(p.z);
			return new Vector3((p.x / half.x + 1f) * 0.5f, (p.y / half.y + 1f) * 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfSize(position.z);
			Vector3 p = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
