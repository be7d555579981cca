// Stand-in for the Unity scene RocketUpgrade (the laboratory) and the prefab Prefabs/PartSelector.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Layouts
{
	public static void Scene_RocketUpgrade()
	{
		GameObject cam = Obj("Main Camera", (Transform)null, typeof(Camera), typeof(AudioListener), typeof(CameraUpgradeRocket));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 3, -16);

		GameObject platform = Obj("PlatformBase", (Transform)null, typeof(PlatformBase));
		NewRocket(platform.transform, Vector3.zero).transform.localRotation = Quaternion.Euler(0, 180, 0);
		RocketControllerUpgrade controller = NewRocketController<RocketControllerUpgrade>();
		controller.priceHull = Scope(100, 2000);
		controller.priceWindow = Scope(50, 1000);
		controller.priceEngine = Scope(100, 2000);
		controller.priceFuelTank = Scope(80, 1500);
		controller.priceGenerator = Scope(80, 1500);
		controller.priceWing = Scope(60, 1200);
		controller.priceBooster = Scope(100, 1800);
		controller.priceAmmo = Scope(80, 1500);
		controller.priceGun = Scope(120, 2500);

		GameObject hangar = Obj("Hangar", (Transform)null, typeof(MeshRenderer));
		Painted(hangar);
		Painted(Obj("Light", Obj("Lamp", Obj("Lighting", hangar)), typeof(MeshRenderer)));
		GameObject light = At(Obj("UpgradeLight", (Transform)null, typeof(Light)), 0, 8, -4);
		Animation anim = light.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip();
		clip.name = "UpgradeLight";
		anim.AddClip(clip, "UpgradeLight");
		anim.clip = clip;
		anim.playAutomatically = false;
		light.AddComponent<UpgradeLight>();

		NewInfoPopUp(Obj("Ui"));
		NewEventSystem();
		UpgradeHud();
	}

	static void Painted(GameObject go)
	{
		go.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
	}

	// Ui/InfoPopUp: the pop-up texts (PopUp with its Text and Count).
	public static PopUp NewInfoPopUp(GameObject ui)
	{
		GameObject go = At(Obj("InfoPopUp", ui), 0, 6, -6);
		Obj("Text", go, typeof(MeshRenderer), typeof(tk2dTextMesh));
		Obj("Count", go, typeof(MeshRenderer), typeof(tk2dTextMesh));
		return go.AddComponent<PopUp>();
	}

	static void UpgradeHud()
	{
		GameObject canvas = Ui("HudCanvas", null, typeof(Canvas));
		HudRocketUpgrade hud = canvas.AddComponent<HudRocketUpgrade>();
		GameObject main = Ui("Main", canvas);
		Label("Coins", main, "0");
		Label("Completion", main, "0%");
		Btn("Launch", main, hud.OnClickLaunch, "LAUNCH");
		Btn("Back", main, hud.OnClickBack, "BACK");
		GameObject shop = Ui("Shop", main);
		for (int i = 1; i <= 6; i++)
		{
			string sku = "coins_" + i;
			Btn("Coins" + i, shop, () => hud.OnClickBuy(sku), "COINS " + i);
		}
		Btn("FullVersion", shop, () => hud.OnClickBuy("full_ver"), "NO ADS");

		GameObject bottom = Ui("Bottom", main);
		Label("Level", bottom, "");
		Label("Price", bottom, "");
		Label("Stat", bottom, "");
		Held("PartUpgrade", bottom, hud.OnHoldPartUpgrade, hud.OnReleaseUpgrade, "PART UPGRADE", false);
		Held("Binding", bottom, hud.OnHoldMountingStrength, hud.OnReleaseUpgrade, "MOUNTING STRENGTH", true);
		Held("Lightning", bottom, hud.OnHoldLightning, hud.OnReleaseUpgrade, "LIGHTNING", true);
		bottom.AddComponent<HudRocketUpgradeButtonsUpgr>();
	}

	// A held button: PressAndHoldEventTrigger wired to hold and release, a display-only Progress slider, an optional Level text.
	static void Held(string name, GameObject parent, UnityAction hold, UnityAction release, string label, bool level)
	{
		GameObject go = Btn(name, parent, null, label).gameObject;
		PressAndHoldEventTrigger trigger = go.AddComponent<PressAndHoldEventTrigger>();
		trigger.onPressHold.AddListener(hold);
		trigger.onPressExit.AddListener(release);
		Slider progress = Ui("Progress", go).AddComponent<Slider>();
		progress.minValue = 0;
		progress.maxValue = 100;
		progress.interactable = false;
		if (level)
			Label("Level", go, "Level 1");
	}

	[Resource("Prefabs/PartSelector")]
	public static GameObject Res_PartSelector()
	{
		GameObject go = Obj("PartSelector", (Transform)null, typeof(PartSelector));
		Obj("Icon", go, typeof(MeshRenderer));
		Obj("Text", go, typeof(MeshRenderer), typeof(tk2dTextMesh));
		Obj("Percent", go, typeof(MeshRenderer), typeof(tk2dTextMesh));
		return go;
	}
}
