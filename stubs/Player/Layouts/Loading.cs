// Stand-in for the Unity scene Loading: the camera with CameraLoading (hint, banner, then the flight), the HUD's hint text and the rocket on show.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layouts
{
	public static void Scene_Loading()
	{
		GameObject cam = Obj("Main Camera", (Transform)null, typeof(Camera), typeof(AudioListener));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 2, -14);
		cam.AddComponent<CameraLoading>();
		GameObject canvas = Ui("HudCanvas", null, typeof(Canvas), typeof(CanvasScaler));
		canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
		Label("Title", canvas, "LOADING...");
		Label("Hint", canvas, "");
		NewRocket(null, Vector3.zero).transform.rotation = Quaternion.Euler(0, 180, 0);
		NewRocketController<RocketControllerMainMenu>();
	}
}
