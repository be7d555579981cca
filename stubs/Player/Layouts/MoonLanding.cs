// Stand-in for the Unity scene MoonLanding: the rocket flying at the camera over the moon (CameraMoonLanding with its InfoPopUp), then the HUD with the text and Back.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layouts
{
	public static void Scene_MoonLanding()
	{
		GameObject canvas = Inactive(Ui("HudCanvas", null, typeof(Canvas), typeof(CanvasScaler)));
		canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
		HudMoonLanding hud = canvas.AddComponent<HudMoonLanding>();
		Label("Text", canvas, "");
		Btn("Back", canvas, hud.OnClickBack, "BACK");

		GameObject cam = Obj("CameraMain", (Transform)null, typeof(Camera), typeof(AudioListener));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -40);
		cam.AddComponent<CameraMoonLanding>().hud = canvas.GetComponent<Canvas>();
		PopUp pop = At(Obj("InfoPopUp", cam), 0, 2, 15).AddComponent<PopUp>();
		pop.duration = 2;
		Inactive(Tk("Text", pop.gameObject, ""));

		GameObject sun = Obj("Sun", (Transform)null, typeof(Light));
		sun.GetComponent<Light>().type = LightType.Directional;
		At(Shape("Moon", null, new Vector3(400, 20, 400), new Color(0.7f, 0.7f, 0.7f)), 0, -40, 150);
		NewRocket(null, new Vector3(0, -30, 250)).transform.rotation = Quaternion.Euler(-90, 0, 0);
		NewRocketController<RocketControllerMoonLanding>();
		NewEventSystem();
	}
}
