// Stand-in for the Unity scene MainMenu: Global and its services, the menu camera with the portrait HUD prefab, the EventSystem and the rocket.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Layouts
{
	// Every sound a script plays by name, with its length in seconds; the music tracks go under AudioMgr/Music.
	static readonly Dictionary<string, float> Sounds = new Dictionary<string, float>
	{
		{ "Beep", 0.3f }, { "Booster", 2 }, { "BoosterShutdown", 1 }, { "Clang", 0.5f }, { "Clank2", 0.4f }, { "Click", 0.1f },
		{ "Coin", 0.3f }, { "Electricity", 2 }, { "Engine", 2 }, { "EngineStart", 1.5f }, { "Explosion000", 1.5f },
		{ "Explosion001", 1.5f }, { "Explosion002", 1.5f }, { "Explosion003", 1.5f }, { "FuelFillUp", 0.8f }, { "Laser001", 0.3f },
		{ "Repair", 0.8f }, { "Siren", 2 }, { "Swosh", 3 }, { "Thunder", 3 }, { "Ufo000Shield", 0.6f }, { "Ufo000Shield004", 0.6f },
		{ "FarAwayThunder000", 4 }, { "FarAwayThunder001", 4 }, { "FarAwayThunder002", 4 }
	};
	static readonly string[] Music = { "Moon", "Survival" };

	// Implemented by the flight layouts: the prefabs that Global's pool keeps.
	static partial void GlobalPoolEntries(List<Pool.Entry> entries);

	public static void Scene_MainMenu()
	{
		NewGlobal();
		GameObject cam = Obj("Main Camera", (Transform)null, typeof(Camera), typeof(AudioListener));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 2, -14);
		CameraMainMenu menu = cam.AddComponent<CameraMainMenu>();
		menu.hudPortrait = Resources.Load<GameObject>("Prefabs/HudMainMenu");
		menu.hudLandscape = menu.hudPortrait;
		NewEventSystem();
		NewRocket(null, new Vector3(0, 0, 0)).transform.rotation = Quaternion.Euler(0, 180, 0);
		NewRocketController<RocketControllerMainMenu>();
	}

	public static GameObject NewEventSystem()
	{
		return Obj("EventSystem", (Transform)null, typeof(EventSystem), typeof(StandaloneInputModule));
	}

	// Global (kept across scenes) with its services and modules.
	static void NewGlobal()
	{
		GameObject global = Obj("Global", (Transform)null, typeof(Global));
		Obj("GoogleAnalytics", global, typeof(GoogleAnalyticsV4));
		GameObject audio = Obj("AudioMgr", global, typeof(AudioMgr));
		foreach (KeyValuePair<string, float> s in Sounds)
			Sound(s.Key, audio, s.Value);
		GameObject music = Obj("Music", audio);
		foreach (string track in Music)
			Sound(track, music, 120);
		Obj("InAppBilling", global, typeof(InAppBilling));
		GameObject poolGo = Obj("Pool", global);
		poolGo.tag = "Pool";
		List<Pool.Entry> entries = new List<Pool.Entry>();
		GlobalPoolEntries(entries);
		poolGo.AddComponent<Pool>().entries = entries.ToArray();
		Obj("Ads", global, typeof(Ads));
		Obj("UserData", global, typeof(UserData));
		Obj("Social", global, typeof(Soc));
		Obj("Utils", global, typeof(Utils));
	}

	static AudioSource Sound(string name, GameObject parent, float length)
	{
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);
		return source;
	}

	// The portrait HUD of the menu: HudCanvas with HudMainMenu, its Animator (HudMM_Main, HudMM_Settings, HudMM_Credits) and panels.
	[Resource("Prefabs/HudMainMenu")]
	public static GameObject Res_HudMainMenu()
	{
		GameObject canvas = Ui("HudCanvas", null, typeof(Canvas));
		HudMainMenu hud = canvas.AddComponent<HudMainMenu>();
		GameObject main = Ui("Main", canvas);
		Label("Launch", Btn("Mission", main, hud.OnClickMission, "MISSION").gameObject, "Launch 1");
		Label("Record", Btn("Survival", main, hud.OnClickSurvival, "SURVIVAL").gameObject, "00:00.00");
		Btn("Settings", main, hud.OnClickSettings, "SETTINGS");
		Btn("Share", main, hud.OnClickShare, "SHARE");
		Ui("Image", Btn("GoogleGames", main, hud.OnClickGoogleGames, "SIGN IN").gameObject, typeof(Image));
		Btn("Studio", main, hud.OnClickSollerex, "MORE GAMES");
		Btn("Facebook", main, hud.OnClickFacebook, "FACEBOOK");
		Btn("GooglePlus", main, hud.OnClickGooglePlay, "GOOGLE+");
		// The main buttons' own animators (flag Selected): HudMainMenu clicks when one of them gets selected.
		foreach (Transform button in main.transform)
			button.gameObject.AddComponent<Animator>();

		GameObject settings = Ui("Settings", canvas);
		TextBtn("Sfx", settings, hud.OnClickSfx, "SFX ON");
		TextBtn("Music", settings, hud.OnClickMusic, "MUSIC ON");
		TextBtn("Input", settings, hud.OnClickInput, "INPUT\nTILT");
		Btn("Credits", settings, hud.OnClickCredits, "CREDITS");
		Btn("ClearData", settings, hud.OnClearData, "CLEAR DATA");

		GameObject credits = Ui("Credits", canvas);
		Label("Title", credits, "CREDITS");
		Label("Text", credits, "Programming, art, sound and music\nby the studio");

		Btn("Back", canvas, hud.OnClickBack, "BACK");
		GameObject loading = Ui("Loading", canvas);
		Inactive(Label("Text", loading, "Loading...").gameObject);

		MenuAnimator(canvas.AddComponent<Animator>(), main, settings, credits, canvas.transform.Find("Back").gameObject);
		return canvas;
	}

	// The states of the menu's animation controller and the triggers between them; MenuPanels shows each state's panels.
	static void MenuAnimator(Animator animator, GameObject main, GameObject settings, GameObject credits, GameObject back)
	{
		animator.defaultState = "HudMM_Main";
		animator.AddTransition("HudMM_Main", "Settings", "HudMM_Settings");
		animator.AddTransition("HudMM_Settings", "Credits", "HudMM_Credits");
		animator.AddTransition("HudMM_Settings", "Back", "HudMM_Main");
		animator.AddTransition("HudMM_Credits", "Back", "HudMM_Settings");
		MenuPanels panels = animator.gameObject.AddComponent<MenuPanels>();
		panels.main = main;
		panels.settings = Inactive(settings);
		panels.credits = Inactive(credits);
		panels.back = Inactive(back);
	}
}

// Stands in for the menu's animation clips: shows the panels of the Animator's current state.
public class MenuPanels : MonoBehaviour
{
	public GameObject main, settings, credits, back;

	void LateUpdate()
	{
		AnimatorStateInfo state = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		Show(main, state.IsName("HudMM_Main"));
		Show(settings, state.IsName("HudMM_Settings"));
		Show(credits, state.IsName("HudMM_Credits"));
		Show(back, !state.IsName("HudMM_Main"));
	}

	static void Show(GameObject go, bool on)
	{
		if (go.activeSelf != on)
			go.SetActive(on);
	}
}
