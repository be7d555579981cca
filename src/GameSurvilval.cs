/*
 * Sets up and runs the survival round. Awake passes the world height and wrap setting to
 * BuildScene, picks a time of day and turns it into an ambient colour for the background and
 * RenderSettings. Start reads that ambient colour, so Awake must run first. Start then readies the
 * rocket, HUD, lights, music and cloud and smoke tints, and queues the intro pop-ups. The pop-up
 * listener starts the timer and the WaveBuilder when "Incoming!" appears. After that, Update fades
 * any lightning flash and raises the wave speed every 2.5 seconds while the rocket is alive.
 */
using UnityEngine;

public class GameSurvilval : GameBase
{
	public AnimationCurve ambientLightCurve;

	public bool  randomTime;
	[Range(6f, 21f)] public float time;
	public Gradient dayTimeColor;

	public int   worldHeight;
	public bool  verticalWrap;

	private Camera	 	mainCamera;
	private CameraController mainCameraController;
	private Light		directionalLight;
	private GameObject	background;

	private Color origAmbientColor;
	private float origFogDensity;
	private float origIntensity;

	private Global		global;
	private float		boltTime;
	private Rocket		rocket;
	private float		increaseWaveTimer;

	private void Awake()
	{
		BuildScene.WorldHeight = worldHeight;
		BuildScene.VerticalWrap = verticalWrap;

		mainCamera = Camera.main;
		mainCameraController = mainCamera.GetComponent<CameraController>();
		directionalLight = GameObject.FindGameObjectWithTag("MainLight").GetComponent<Light>();
		background = GameObject.FindGameObjectWithTag("Background");

		origAmbientColor = dayTimeColor.Evaluate(Random.value);

		if (randomTime)
		{
			time = Random.Range(6.0f, 21.0f);
		}

		// Maps the 6 to 21 hour range onto the gradient from 0 to 1; for example, time 13.5 gives
		// (13.5 - 6) / 15 = 0.5, the middle of the gradient.
		origAmbientColor = dayTimeColor.Evaluate((time - 6.0f) / 15.0f);

		// sharedMaterial changes the material asset itself, so every renderer using it takes this
		// colour.
		background.GetComponent<Renderer>().sharedMaterial.color = origAmbientColor;
		origFogDensity = Random.Range(0.0001f, 0.001f);

		RenderSettings.ambientLight = origAmbientColor;
		origIntensity = directionalLight.intensity;
	}

	private void Start()
	{
		global = GameObject.Find("Global").GetComponent<Global>();
		rocket = GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>();

		if (global.UserData.InputType == UserData.EnumInputType.Accelerometer)
		{
			GameObject.Find("/HudCanvas/Joystick").SetActive(false);
		}

		rocket.LiftOff(false);

		// Platform lights turn on only in the final hour of the range (after 20) and only when the
		// world does not wrap vertically.
		if (!BuildScene.VerticalWrap && time > 20)
		{
			var lights = Utils.FindTransforms(GameObject.Find("Platform").transform, "Light");
			foreach (var light in lights)
			{
				light.gameObject.SetActive(true);
			}
		}

		global.AudioMgr.PlayMusic("Survival");

		// Resources.Load returns the shared material assets, so these tints reach every cloud and
		// smoke object; each is the ambient colour brightened by 1.3.
		var cloudColor = RenderSettings.ambientLight * 1.3f;
		Resources.Load<Material>("Materials/Cloud001").color = cloudColor;
		Resources.Load<Material>("Materials/Cloud002").color = cloudColor;
		Resources.Load<Material>("Materials/Cloud003").color = cloudColor;

		Resources.Load<Material>("Materials/Smoke000").color = cloudColor;
		Resources.Load<Material>("Materials/Smoke001").color = cloudColor;
		Resources.Load<Material>("Materials/Smoke002").color = cloudColor;
		Resources.Load<Material>("Materials/EngineSmoke000").color = cloudColor;

		PopUp popUp = GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>();

		// Each group of pop-ups is queued with its own duration, and the original duration is put
		// back once the sequence is queued.
		float origDuration = popUp.duration;

		popUp.duration = 1.5f;
		popUp.QueuedPopUp("Survive", 0.4f);
		popUp.duration = 1f;
	    popUp.QueuedPopUp("For as long");
		popUp.QueuedPopUp("as you can");
		popUp.duration = 0.75f;

		popUp.QueuedPopUp("3", 0f);
		popUp.QueuedPopUp("2", 0f);
		popUp.QueuedPopUp("1", 0f);
		popUp.duration = 1.5f;
		popUp.QueuedPopUp("Incoming!", 0f);
		popUp.duration = origDuration;

		popUp.SetListener(new PopUpListener(global, rocket));
	}

	private void Update()
	{
		float ambientLightFactor = GetAmbientLightFactor();

		// ThunderStruck sets boltTime, and it counts down to zero here, so t falls from 1 to 0.
		// Halfway through, t is 0.5 and intensity is 1.5 times the original.
		if (boltTime != 0.0f)
		{
			boltTime = Mathf.Max(0.0f, boltTime - Time.deltaTime);
			float t = boltTime / EntityThunderCloud.BoltTime;

			directionalLight.intensity = Mathf.Lerp(origIntensity, origIntensity * 2, t);

			background.GetComponent<Renderer>().sharedMaterial.color = Color.Lerp(origAmbientColor, origAmbientColor * 1.5f, t);
		}
		else
		{
			// Outside a flash, the background is reset to the base ambient colour every frame.
			background.GetComponent<Renderer>().sharedMaterial.color = origAmbientColor;
		}

		if (!rocket.isDead)
		{
			// Waves speed up only while the rocket lives; the timer keeps its leftover value after
			// death.
			increaseWaveTimer += Time.deltaTime;

			if (increaseWaveTimer > 2.5f)
			{
				GameObject.Find("World/Main/WaveBuilder").GetComponent<WaveBuilder>().IncreaseSpeed();
				increaseWaveTimer = 0.0f;
			}
		}
	}

	/// <summary>
	/// Divides camera height by 85% of the world height, clamped to 0 to 1, and evaluates the curve
	/// at one minus that, with a floor of 0.1. With WorldHeight 1000 and camera y 425, 425 / 850 =
	/// 0.5, so the curve is read at 0.5.
	/// </summary>
	public float GetAmbientLightFactor()
	{
		float height = Mathf.Clamp01(mainCamera.transform.position.y / (BuildScene.WorldHeight * 0.85f));
		return ambientLightCurve.Evaluate(Mathf.Max(0.1f, 1 - height));
	}
	/// <summary>
	/// Falls linearly from 1 at the ground to 0.1 at half the world height. With height 1000 and y
	/// 250, the factor is 0.5, giving 0.55.
	/// </summary>
	public float GetLinearAmbientLightFactor()
	{
		float height = Mathf.Clamp01(mainCamera.transform.position.y / (BuildScene.WorldHeight * 0.5f));
		return Mathf.Lerp(1, 0.1f, height);
	}

	public void ThunderStruck()
	{
		boltTime = EntityThunderCloud.BoltTime;
	}

	public override bool IsInSpace(Vector3 position)
	{
		return true;
	}

	/// <summary>
	/// Receives each pop-up's text as it appears and drives the countdown beeps and the start of
	/// play.
	/// </summary>
	private class PopUpListener : PopUp.Listener
	{
		private Global global;
		private Rocket rocket;

		public PopUpListener(Global global, Rocket rocket)
		{
			this.global = global;
			this.rocket = rocket;
		}

		public void OnPop(string text)
		{
			// Squashes the pop-up when the text matches the current launch number.
			if (string.Equals(text, string.Format("Launch {0}", global.UserData.LaunchNumber)))
			{
				GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().squash = true;
			}

			switch (text)
			{
				case "3":
				case "2":
				case "1":
					global.AudioMgr.PlaySound("Beep");
					break;
				case "Incoming!":
					{
						// "Incoming!" ends the countdown: it starts the timer, enables wave
						// spawning and hides the bottom banner.
						GameObject.Find("Ui/Timer").GetComponent<Timer>().StartTiming();
						GameObject.Find("World/Main/WaveBuilder").GetComponent<WaveBuilder>().enabled = true;
						global.Ads.HideBottomBanner();
					}
					break;
			}
		}

		public void OnOut(string text)
		{

		}

		/// <summary>
		/// Once the queue ends, squash is cleared and the listener is detached, so later pop-ups no
		/// longer trigger game starts.
		/// </summary>
		public void OnQueuedPopUpFinished()
		{
			GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().squash = false;
			GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().SetListener(null);
		}
	}
}
