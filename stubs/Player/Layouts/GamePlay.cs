// Stand-in for the Unity scene GamePlay: the moon mission's Game, cameras, sky, launch platform, rocket, world (BuildScene), Ui pop-ups and results, record line and HUD; plus the pieces the survival round shares.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layouts
{
	public static void Scene_GamePlay()
	{
		FlightLayers();
		GameObject cam = FlightCameras(true);
		GameObject go = Obj("Game", (Transform)null, typeof(AudioSource));
		go.GetComponent<AudioSource>().playOnAwake = false;
		Game game = go.AddComponent<Game>();
		game.ambientLightCurve = AnimationCurve.Linear(0, 0.15f, 1, 1);
		game.randomTime = true;
		game.time = 12;
		DayColors(game.dayTimeColor);
		game.worldHeight = 8000;
		game.electricity = AnimationCurve.Linear(0, 0, 1, 1);
		Obj("ItemHelper", go, typeof(ItemHelper));
		FlightSky(cam);

		// The ground reaches past wherever a falling rocket can drift.
		GameObject ground = At(Shape("Ground001", null, new Vector3(100000, 10, 100000), new Color(0.3f, 0.5f, 0.2f)), 0, -5, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(100000, 10, 100000);
		Body(ground, 1000).isKinematic = true;
		GameObject platform = At(Shape("Platform", null, new Vector3(8, 2, 8), Color.gray), 0, 1, 0);
		platform.AddComponent<BoxCollider>().size = new Vector3(8, 2, 8);
		Body(platform, 1000).isKinematic = true;
		for (int i = 0; i < 2; i++)
			Inactive(At(Obj("Light", platform, typeof(Light)), i * 6 - 3, 2, -3));
		GameObject radar = At(Obj("Radar", (Transform)null, typeof(RadarAntennaController)), 16, 0, 8);
		GameObject dish = At(Shape("Dish", Obj("Mesh", radar), new Vector3(3, 3, 1), Color.white), 0, 5, 0);
		Shape("Wave", dish, new Vector3(4, 4, 0), new Color(0.5f, 1, 0.5f, 0.5f));

		FlightRocket(new Vector3(0, 2.5f, 0));
		NewRocketController<RocketControllerGamePlay>();

		BuildScene world = Obj("Main", Obj("World"), typeof(BuildScene)).GetComponent<BuildScene>();
		world.worldWidth = 200;
		// A row every 10 m keeps the entities of one kind in view under the 15 that BuildScene pools of each.
		world.yPace = 10;
		// BuildScene picks among the entries open at a height by Perlin noise, which favours the middle of the list.
		world.prefabs = new[]
		{
			Entry("RepairKey", 6, 99), Entry("Nitro", 4, 99), Entry("Plane001", 8, 45, true), Entry("Cloud000", 4, 30), Entry("Coin", 0.5f, 99),
			Entry("Plane000", 1, 40, true), Entry("Ufo000", 35, 80), Entry("Asteroid000", 65, 99), Entry("Fuel", 2, 99),
			Entry("Launcher000", 45, 90), Entry("AmmoBox", 5, 99)
		};

		GameObject ui = FlightUi();
		GameObject summary = Obj("Summary", Obj("Results", ui, typeof(FlightResultsMoonMission)));
		GameObject awarded = Tk("Awarded", summary, "Coins awarded");
		Tk("Value", awarded, "+0");
		At(Shape("CoinSprite", awarded, new Vector3(0.5f, 0.5f, 0), new Color(1, 0.85f, 0.1f)), 1, 0, 0);
		GameObject full = Inactive(At(Obj("Full", summary), 0, -1, 0));
		Tk("Launch", full, "Launch");
		Tk("Value", Tk("Distance", full, "Distance"), "0");
		Tk("Value", Tk("Coins", full, "Coins"), "0");
		Tk("Value", Tk("ComboHit", full, "Combo Hit"), "x 0");

		GameObject record = Obj("RecordLine", (Transform)null, typeof(RecordLine));
		Tk("Text", record, "RECORD");
		Shape("Line", record, new Vector3(40, 0.1f, 0), Color.white);

		GameObject canvas;
		HudGamePlay hud = FlightHud<HudGamePlay>(out canvas);
		Btn("Back", canvas, hud.OnBackClick, "BACK");
		Btn("Tweet", canvas, hud.OnTweetClick, "TWEET");
		NewEventSystem();
	}

	static void DayColors(Gradient g)
	{
		g.SetKeys(new[] { new GradientColorKey(new Color(1, 0.7f, 0.5f), 0), new GradientColorKey(new Color(0.8f, 0.9f, 1), 0.5f), new GradientColorKey(new Color(0.35f, 0.3f, 0.5f), 1) },
			new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
	}

	static GameObject Tk(string name, GameObject parent, string text)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<tk2dTextMesh>().text = text;
		return go;
	}

	// The main camera that follows the rocket (CameraController), the world and light cameras it renders through, and the rain.
	static GameObject FlightCameras(bool rain)
	{
		GameObject cam = Obj("CameraMain", (Transform)null, typeof(Camera), typeof(AudioListener));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 25, -30);
		cam.AddComponent<CameraController>().afterExplosionCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		GameObject world = Obj("CameraWorld", cam, typeof(Camera));
		world.tag = "WorldCamera";
		world.AddComponent<SetupRTInCamera>().depthBuffer = true;
		GameObject light = Obj("CameraLight", cam, typeof(Camera));
		light.tag = "LightCamera";
		light.AddComponent<SetupRTInCamera>().halfScreen = true;
		At(Shape("Screen", cam, new Vector3(16, 9, 0), Color.white), 0, 0, 1).AddComponent<SetupRenderers>();
		At(Shape("Fade", cam, new Vector3(40, 10, 0), Color.white), 0, -12, 20).AddComponent<SetForegroundColor>();
		if (rain)
		{
			GameObject drops = Inactive(At(Obj("Rain", cam), 0, 20, 30));
			Particles(drops, 1, 1.5f, new Color(0.6f, 0.7f, 0.8f)).loop = true;
			AudioSource sound = drops.AddComponent<AudioSource>();
			sound.clip = AudioClip.Create("Rain", 44100 * 4, 1, 44100, false);
			sound.loop = true;
		}
		return cam;
	}

	// The sun (MainLight), the sky (Background) and the camera that draws it into the world camera's picture.
	static void FlightSky(GameObject cam)
	{
		GameObject sun = Obj("Sun", (Transform)null, typeof(Light));
		sun.tag = "MainLight";
		sun.GetComponent<Light>().type = LightType.Directional;
		sun.transform.rotation = Quaternion.Euler(50, -30, 0);
		GameObject sky = At(Shape("Background", null, new Vector3(600, 2500, 0), Color.white), 0, 1000, 500);
		sky.tag = "Background";
		GameObject back = Obj("CameraBackground", (Transform)null, typeof(Camera));
		back.tag = "BackgroundCamera";
		back.AddComponent<CameraBackgroundController>().background = sky;
		back.AddComponent<CameraAttachTargetTexture>().cameraSource = cam.transform.Find("CameraWorld").GetComponent<Camera>();
		back.AddComponent<CameraDisableFog>();
	}

	// The player's rocket on its flight layers, with the lock-on mark of homing missiles and a magnet that knows the pickups.
	static Rocket FlightRocket(Vector3 at)
	{
		Rocket rocket = NewRocket(null, at);
		Transform t = rocket.transform;
		GameObject items = t.Find("ItemCollider").gameObject;
		items.layer = LayerOf("RocketItemCollider");
		Shape("AimMissile", items, new Vector3(3, 3, 0), Color.red).AddComponent<AimMissileController>();
		t.Find("AiTarget").GetComponent<AiTargetSphere>().radius = 6;
		GameObject magnet = t.Find("Magnet").gameObject;
		magnet.layer = LayerOf("Magnet");
		magnet.GetComponent<SphereCollider>().radius = 12;
		string[] pickups = { "Coin", "Fuel", "Nitro", "AmmoBox", "RepairKey" };
		RocketPartMagnet.Entry[] entries = new RocketPartMagnet.Entry[pickups.Length];
		for (int i = 0; i < pickups.Length; i++)
			entries[i] = new RocketPartMagnet.Entry(Resources.Load<GameObject>("Prefabs/" + pickups[i]), i == 0 ? 600 : 400);
		magnet.GetComponent<RocketPartMagnet>().entries = entries;
		foreach (Transform level in t.Find("Prefabs"))
			level.Find("Bullet").gameObject.layer = LayerOf("Rocket");
		return rocket;
	}

	// Ui: the world-space pop-ups (InfoPopUp, ComboHit) over the flight.
	static GameObject FlightUi()
	{
		GameObject ui = Obj("Ui");
		PopUp info = At(Obj("InfoPopUp", ui), 0, 4, 0).AddComponent<PopUp>();
		info.duration = 1.2f;
		Inactive(Tk("Text", info.gameObject, ""));
		PopUp combo = At(Obj("ComboHit", ui), 0, 8, 0).AddComponent<PopUp>();
		combo.duration = 1.5f;
		Inactive(Tk("Text", combo.gameObject, "Combo Hit"));
		Inactive(Tk("Count", combo.gameObject, "x1"));
		return ui;
	}

	static GameObject Dial(string name, GameObject parent, float max)
	{
		GameObject dial = Ui(name, parent, typeof(Image));
		dial.AddComponent<AnalogMeter>().maxValue = max;
		Ui("Needle", dial, typeof(Image));
		return dial;
	}

	// The flight HUD (a HudCanvas): Bottom with health, ammo, the speed, fuel and nitro dials and self-destruct; Pause; Joystick; Loading. Back and Tweet are the scene's.
	static T FlightHud<T>(out GameObject canvas) where T : HudCanvas
	{
		canvas = Ui("HudCanvas", null, typeof(Canvas), typeof(CanvasScaler));
		canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
		T hud = canvas.AddComponent<T>();
		GameObject bottom = Ui("Bottom", canvas);
		Slider health = Ui("Health", bottom).AddComponent<Slider>();
		health.maxValue = 100;
		health.value = 100;
		health.interactable = false;
		Label("Text", Ui("Ammo", bottom, typeof(Image)), "0");
		GameObject meter = Ui("Meter", bottom);
		Label("Distance", Dial("Speed", meter, 120), "000000");
		Dial("Fuel", meter, 100);
		Dial("Nitro", meter, 100);
		Btn("SelfDestruct", bottom, hud.OnSelfDestructClick, "SELF DESTRUCT");
		GameObject pause = Ui("Pause", canvas);
		Label("Text", pause, "PAUSED");
		Btn("Resume", pause, hud.OnResumeClick, "RESUME");
		Ui("Joystick", canvas, typeof(Image));
		Inactive(Label("Info", Ui("NoJoystick", canvas), "CONNECT A CONTROLLER").gameObject);
		Inactive(Label("Text", Ui("Loading", canvas), "Loading...").gameObject);
		return hud;
	}
}
