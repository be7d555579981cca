/*
 * Sets up and runs a flight scene's lighting and intro. Awake picks the time of day, derives the
 * ambient color from it, may turn on rain and picks the fog. Start tints shared materials, queues
 * the intro and countdown popups, and installs a listener that launches the rocket on "Lift off!".
 * Each frame, Update scales fog and ambient light by camera height, and UpdateThunder blends in
 * flashes from a near bolt set by ThunderStruck and from random distant bolts while it rains.
 */
using UnityEngine;

public class Game : GameBase
{
	public AnimationCurve ambientLightCurve;
	public bool randomTime = false;
	/// <summary>
	/// time ranges from 6 to 21; Awake maps it onto dayTimeColor and replaces it with a random
	/// value when randomTime is set.
	/// </summary>
	[Range(6, 21)]
	public float time;
	public Gradient dayTimeColor;
	public int worldHeight;
	public bool verticalWrap;
	private Camera mainCamera;
	private CameraController mainCameraController;
	private Rocket rocket = null;
	private Light directionalLight;
	private GameObject background;
	private Color origAmbientColor;
	private Color thunderColor;
	private float origFogDensity;
	private float origIntensity;
	private Global global;
	private float boltTime = 0;
	/// <summary>
	/// farAwayBoltTime holds the remaining and the starting time of the distant flash, and
	/// farAwayBoltTrigger counts down to the next distant bolt.
	/// </summary>
	private TwoValues farAwayBoltTime;
	private float farAwayBoltIntensity;
	private float farAwayBoltTrigger;
    private bool enableRain;

    void Awake ()
	{
		BuildScene.WorldHeight = worldHeight;
		BuildScene.VerticalWrap = verticalWrap;
		global = GameObject.Find("Global").GetComponent<Global>();
		rocket = GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>();
		mainCamera = Camera.main;
		mainCameraController = mainCamera.GetComponent<CameraController>();
		directionalLight = GameObject.FindGameObjectWithTag("MainLight").GetComponent<Light>();
		background = GameObject.FindGameObjectWithTag("Background");
		if (randomTime)
			time = Random.Range(6f, 21f);
		// Maps 6..21 onto the gradient's 0..1 range: a time of 13.5 evaluates at 0.5.
		origAmbientColor = dayTimeColor.Evaluate((time - 6) / 15);
		thunderColor = origAmbientColor * 1.5f;
        // Rain needs a Rain child on the main camera and then turns on with about a 30% chance.
        enableRain = (Camera.main.transform.FindChild("Rain") != null && Random.value > 0.7f);
        if (enableRain)
        {
            GameObject rain = Camera.main.transform.FindChild("Rain").gameObject;
            rain.SetActive(true);
            rain.GetComponent<Renderer>().material.color = origAmbientColor * new Color(0.55f, 0.55f, 0.55f);
            // The rain tint is taken from the undimmed color first, and then the scene ambient
            // drops to 40%.
            origAmbientColor *= new Color(0.4f, 0.4f, 0.4f);
        }
        background.GetComponent<Renderer>().sharedMaterial.color = origAmbientColor;
		origFogDensity = Random.Range(0.0001f, 0.001f);
		RenderSettings.ambientLight = origAmbientColor;
		origIntensity = directionalLight.intensity;
	}

	void Start ()
	{
		global.AudioMgr.PrepareSceneAudioSources();
		if (global.UserData.InputType == UserData.EnumInputType.Accelerometer)
			GameObject.Find("/HudCanvas/Joystick").SetActive(false);
		// Platform lights turn on only when time is above 20 and the world does not wrap
		// vertically.
		if (BuildScene.VerticalWrap == false && time > 20)
		{
			Transform platformTrans = GameObject.Find("Platform").transform;
			Transform[] lights = Utils.FindTransforms(platformTrans, "Light");
			for (int i = 0; i < lights.Length; ++i)
				lights[i].gameObject.SetActive(true);
		}
		farAwayBoltTrigger = Random.Range(1f, 15f);
		farAwayBoltTime = new TwoValues();
        // Resources.Load returns the shared material assets, so these tints apply to every object
        // using them.
        Color starsColor = RenderSettings.ambientLight * 1.3f;
        Resources.Load<Material>("Materials/Cloud001").color = starsColor;
        Resources.Load<Material>("Materials/Cloud002").color = starsColor;
        Resources.Load<Material>("Materials/Cloud003").color = starsColor;
        Resources.Load<Material>("Materials/Smoke000").color = starsColor;
        Resources.Load<Material>("Materials/Smoke001").color = starsColor;
        Resources.Load<Material>("Materials/Smoke002").color = starsColor;
		Resources.Load<Material>("Materials/EngineSmoke000").color = starsColor;
        Resources.Load<Material>("Materials/Star").color = starsColor;

        PopUp popup = GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>();
        // Popups play in queue order: the first-launch tutorial, then the booster and gun hints
        // when UserData asks for them, then the launch title and countdown.
        if (global.UserData.LaunchNumber == 1)
        {
            popup.Duration = 2;
            popup.QueuedPopUp("Your Mission", 1f);
            popup.QueuedPopUp("Reach\nthe Moon", 0.25f);
            popup.QueuedPopUp("To steer\nthe rocket", 0.25f);
            if (global.UserData.InputType == UserData.EnumInputType.Accelerometer)
                popup.QueuedPopUp("Tilt\nyour device", 0.25f);
            else
                popup.QueuedPopUp("USE YOUR\nCONTROLLER", 0.25f);
            popup.QueuedPopUp("Are you\nReady?", 1f);
            // Each hint block raises Duration to 2 while queuing and restores 1.2, so the
            // countdown is queued with the same setting whichever blocks ran.
            popup.Duration = 1.2f;
        }
        if (global.UserData.ShowHintBoosters())
        {
            popup.Duration = 2;
            popup.QueuedPopUp("Booster\nAdded", 0.1f);
            if (global.UserData.InputType == UserData.EnumInputType.Accelerometer)
            {
                popup.QueuedPopUp("Left side\nof the screen", 0.1f);
                popup.QueuedPopUp("Activates it", 0.1f);
            }
            else
            {
                popup.QueuedPopUp("Move\nJoystick up", 0.1f);
                popup.QueuedPopUp("To\nActivate it", 0.1f);
            }
            popup.Duration = 1.2f;
        }
        if (global.UserData.ShowHintGuns())
        {
            popup.Duration = 2;
            popup.QueuedPopUp("Gun\nAdded", 0.1f);
            if (global.UserData.InputType == UserData.EnumInputType.Accelerometer)
            {
                popup.QueuedPopUp("Right side\nof the screen", 0.1f);
                popup.QueuedPopUp("Activates it", 0.1f);
            }
            else
            {
                popup.QueuedPopUp(UnityHelper.IsAndroidTV ? "PRESS FIRE" : "PRESS SECOND\nFINGER", 0.1f);
                popup.QueuedPopUp("TO\nACTIVATE IT", 0.1f);
            }
            popup.Duration = 1.2f;
        }
        popup.QueuedPopUp("Launch " + global.UserData.LaunchNumber, 0.4f);
        popup.QueuedPopUp("3", 0);
        popup.QueuedPopUp("2", 0);
        popup.QueuedPopUp("1", 0);
        popup.QueuedPopUp("Lift off!", 0);
        popup.SetListener(new PopUpListener(global, rocket));
    }

    /// <summary>
    /// Reacts to popups by their text, so its strings must match exactly the ones Start queues.
    /// </summary>
    private class PopUpListener : PopUp.Listener
    {
        private Global global;
        private Rocket rocket;

        public PopUpListener (Global global, Rocket rocket)
        {
            this.global = global;
            this.rocket = rocket;
        }

        public void OnPop (string text)
        {
            // Rebuilt from the current LaunchNumber, so it matches the title queued in Start only
            // while that number is unchanged.
            if (text == ("Launch " + global.UserData.LaunchNumber))
            {
                GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().squash = true;
            }

            switch (text)
            {
            case "3":
            case "2":
            case "1":
                global.AudioMgr.PlaySound("Beep");
                if ("1".Equals(text))
                    global.AudioMgr.PlaySound("EngineStart");
                break;
            case "Lift off!":
                
                rocket.LiftOff(true);
                global.Ads.HideBottomBanner();
                break;
            }
        }

        public void OnOut (string text)
        {
        }

        public void OnQueuedPopUpFinished ()
        {
            GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().squash = false;
            GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().SetListener(null); // cleanup for next level
        }
    }

	void Update ()
	{
		float ambientLightFactor = GetAmbientLightFactor();
		// Fog color follows the curve factor, while fog density follows the linear factor, so the
		// two fade over different heights.
		RenderSettings.fogColor = origAmbientColor * ambientLightFactor;
		RenderSettings.fogDensity = origFogDensity * GetLinearAmbientLightFactor();
		RenderSettings.ambientLight = origAmbientColor * GetAmbientLightFactor();
        // Whether the Rain child is active decides if distant bolts are scheduled.
        Transform rain = Camera.main.transform.FindChild("Rain");
        if (rain != null && rain.gameObject.activeSelf)
		{
			farAwayBoltTrigger -= Time.deltaTime;
			if (farAwayBoltTrigger <= 0)
				FarAwayThunderStruck();
		}
		UpdateThunder();
	}

	private void UpdateThunder ()
	{
		if (boltTime != 0)
		{
			boltTime = Mathf.Max(0, boltTime - Time.deltaTime);
			// factor runs from 1 at the strike to 0 after BoltTime: light intensity falls from
			// double back to the original, and the ambient and background colors go from
			// thunderColor back to the original.
			float factor = boltTime / EntityThunderCloud.BoltTime;
			directionalLight.intensity = Mathf.Lerp(origIntensity, origIntensity * 2, factor);
			background.GetComponent<Renderer>().sharedMaterial.color = Color.Lerp(origAmbientColor, thunderColor, factor);
			RenderSettings.ambientLight = Color.Lerp(origAmbientColor, thunderColor, factor);
		}
		if (farAwayBoltTime.first != 0)
		{
			// Distant flashes decay at half speed, so a bolt started at 0.9 fades over 1.8
			// seconds.
			farAwayBoltTime.first -= Time.deltaTime * 0.5f;
			float factor = farAwayBoltTime.first / farAwayBoltTime.second;
			// The distant flash applies only while it is brighter than the near-bolt flash, so an
			// active strike is not dimmed.
			if (factor > boltTime / EntityThunderCloud.BoltTime)
			{
				directionalLight.intensity = Mathf.Lerp(origIntensity, origIntensity * (1 + farAwayBoltIntensity), factor);
				RenderSettings.ambientLight = Color.Lerp(origAmbientColor, thunderColor * (0.5f + farAwayBoltIntensity), factor);
				background.GetComponent<Renderer>().sharedMaterial.color = Color.Lerp(origAmbientColor, thunderColor * (0.7f + farAwayBoltIntensity), factor);
			}
		}
	}

    public float GetAmbientLightFactor ()
    {
        // Example with WorldHeight 40000: the curve is read at 1 minus camera height over 34000,
        // so a camera at 17000 reads 0.5, and at or above 27200 the reading stays at 0.2.
        float height = Mathf.Clamp01(mainCamera.transform.position.y / (BuildScene.WorldHeight * 0.85f));

        // Assume upper atmosphere is 15% of total world height. For a 40000m world it is 6000m
        return ambientLightCurve.Evaluate(Mathf.Max(0.2f, 1 - height));
    }

    public float GetLinearAmbientLightFactor ()
    {
        // Falls linearly from 1 at height 0 or below to 0.1 at half the world height; a quarter of
        // the height gives 0.55.
        float height = Mathf.Clamp01(mainCamera.transform.position.y / (BuildScene.WorldHeight * 0.5f));

        return Mathf.Lerp(1, 0.1f, height);
    }

    public void ThunderStruck ()
	{
		boltTime = EntityThunderCloud.BoltTime;
	}

	public void FarAwayThunderStruck ()
	{
		// The flash gets 0.45 to 0.9 seconds of stored time. The next bolt comes in 0.3 to 1
		// second with a 40% chance, otherwise in 2 to 15 seconds.
		farAwayBoltTime.SetBoth(EntityThunderCloud.BoltTime * Random.Range(0.75f, 1.5f));
		farAwayBoltTrigger = Random.value > 0.6f ? Random.Range(0.3f, 1f) : Random.Range(2f, 15f);
		farAwayBoltIntensity = Random.Range(0, 0.3f);
		// Integer Random.Range excludes 3, so the name ends in 000, 001 or 002.
		string soundName = string.Format("FarAwayThunder{0:D3}", Random.Range(0, 3));
		GetComponent<AudioSource>().PlayOneShot(global.AudioMgr.GetAudioSource(soundName).clip);
	}

	/// <summary>
	/// In this scene no position counts as space, overriding the GameBase default.
	/// </summary>
	override public bool IsInSpace (Vector3 position)
	{
		return false;
	}
    public bool IsRaining
    {
        get { return enableRain; }
    }
}
