/*
 * Loading screen: shows a hint and a banner ad and prepares the rocket. After a delay it saves
 * upgrade and mission data and loads the gameplay level.
 */
using UnityEngine;

public class CameraLoading : MonoBehaviour
{
	public float delay = 2.0f;
	private Global global;
	private UserData userData;
	/// <summary>
	/// -1 picks a random hint; any other value selects that hint by index.
	/// </summary>
	public int hintId = -1;

	// Use this for initialization
	void Start()
	{
		global   = GameObject.Find("Global").GetComponent<Global>();
		userData = global.UserData;
		// The default delay of 2 becomes 3 seconds.
		delay *= 1.5f;
		
		global.Ads.ShowBottomBanner();
		
		GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>().Init();
		UnityEngine.GameObject.Find ("/HudCanvas/Hint").GetComponent<UnityEngine.UI.Text>().text = GetHint(hintId);
		if(UnityHelper.IsAndroidTV) {
			// On Android TV the reference resolution shrinks to 70%, which draws the canvas
			// elements larger.
			UnityEngine.GameObject.Find ("/HudCanvas").GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution *= 0.7f;
		}
	}
	
	private string GetHint(int hintId){
		string[] hints = new string[]{
			"Fully fledged boosters are invaluable part of rocket's structure. They are especially useful when running away from attacking enemies",
			"Think in advance which upgrade concentrate on in order to get the best return of your investment",
			"Connect with us via social media and stay up to date with our latest games",
			"Improving rocket's visibility is very important as it enables you to react quicker to any incoming obstacle",
			"More powerful engine will get you high faster. Just remember that with greater speed you will have to react quicker to the incoming obstacles",
			"If you're enjoying the game then leave us a comment on the store. We love reading them as much as we love developing games",
			"Like the game?\nShare it with a friend",
			"Compete with a friend for the best time in Survival Mode",
			"Did you know you can play\nRocket Craze 3D on Android TV?",
			"Select the steering method of your choice via Settings"
		};
		
		return hints[(hintId == -1) ? Random.Range(0, hints.Length) : hintId];
	}
	
	// Update is called once per frame
	void Update()
	{	
		// -1 marks that the level load has already started, so saving and loading happen only
		// once.
		if(delay == -1) {
			return;
		}
		delay = Mathf.Max(0, delay - Time.deltaTime);
		if(delay == 0) {
			delay = -1;
			userData.RocketUpgrade.Save(false);
			userData.SaveMissionGameplay();
			Application.LoadLevel("GamePlay");
		}
	}
}
