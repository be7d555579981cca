// Stand-in for the Unity scene Survival: GameSurvilval, the flight cameras and sky, the rocket, World/Main with its WaveBuilder, the Ui (pop-ups, Timer, Results with ServerData) and the HUD.
using UnityEngine;

public static partial class Layouts
{
	public static void Scene_Survival()
	{
		FlightLayers();
		GameObject cam = FlightCameras(false);
		GameObject go = Obj("Game");
		GameSurvilval game = go.AddComponent<GameSurvilval>();
		game.ambientLightCurve = AnimationCurve.Linear(0, 0.15f, 1, 1);
		game.randomTime = true;
		game.time = 12;
		DayColors(game.dayTimeColor);
		game.worldHeight = 1000;
		game.verticalWrap = true;
		game.electricity = AnimationCurve.Linear(0, 0, 1, 1);
		Obj("ItemHelper", go, typeof(ItemHelper));
		FlightSky(cam);

		FlightRocket(Vector3.zero);
		NewRocketController<RocketControllerGamePlay>();

		GameObject main = Obj("Main", Obj("World"));
		BuildScene world = main.AddComponent<BuildScene>();
		world.worldWidth = 200;
		world.prefabs = new[] { Entry("Ufo001", 0, 0) };
		WaveBuilder waves = Obj("WaveBuilder", main).AddComponent<WaveBuilder>();
		waves.prefab = Resources.Load<GameObject>("Prefabs/Ufo001");
		waves.enabled = false;

		GameObject ui = FlightUi();
		Inactive(Tk("Text", At(Obj("Timer", ui, typeof(Timer)), 0, 10, 0), "00:00.00"));
		GameObject results = Obj("Results", ui, typeof(ServerData), typeof(FlightResultsSurvival));
		GameObject full = Inactive(Obj("Full", Obj("Summary", results)));
		Tk("Value", Tk("Time", full, "Survival time"), "00:00.00");

		GameObject canvas;
		HudSurvival hud = FlightHud<HudSurvival>(out canvas);
		Btn("Back", canvas, hud.OnBackClick, "BACK");
		Btn("Tweet", canvas, hud.OnTweetClick, "TWEET");
		NewEventSystem();
	}
}
