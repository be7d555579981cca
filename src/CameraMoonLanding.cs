/*
 * Plays the moon landing ending. The camera starts 500 above its placed position and eases back
 * down while the rocket is ahead of it. Then the rocket is destroyed and a success pop-up is
 * queued. About 1.3 seconds later the HUD shows how many launches it took.
 */
using UnityEngine;

public class CameraMoonLanding : MonoBehaviour
{
	public Canvas hud;
	
	private Global global;
	private Transform rocket;
	Vector3	 to;
	
	enum State {
		Flying,
		MissionSuccess,
		ShowUi,
		Idle
	}
	
	/// <summary>
	/// Starts at Flying, the enum's default value.
	/// </summary>
	private State state;
	private float animTime;
	// Use this for initialization
	void Start()
	{
		global = GameObject.Find("Global").GetComponent<Global>();
		rocket = GameObject.Find("Rocket").transform;
		
		to = transform.position;
		
		transform.position += Vector3.up * 500;
		
		GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>().Init();
		
		global.Social.ReportAchievement(Soc.AchievementMoonLanding);
	}
	
	// Update is called once per frame
	void Update()
	{
		switch(state)
		{
			case State.Flying:
				if(rocket.position.z > transform.position.z){
					// animTime grows each frame and serves as the lerp factor from the current
					// position, so the approach speeds up over time.
					animTime += Time.deltaTime * 0.002f;
					transform.position = Vector3.Lerp(transform.position, to, animTime);
				}
				else {
				  state = State.MissionSuccess;
				  animTime = 0;
				  DestroyObject(rocket.gameObject);
				}
				break;
			case State.MissionSuccess:
				// animTime is 0 only on this state's first frame, so the pop-up is queued once.
				if(animTime == 0) {
					PopUp popUp = Camera.main.transform.FindChild("InfoPopUp").GetComponent<PopUp>();
					popUp.QueuedPopUp("Mission\nSuccess!");
				}
				animTime += Time.deltaTime;
				if(animTime >= 1.3f) {
				  state = State.ShowUi;
				}
				break;
			case State.ShowUi:
				hud.gameObject.SetActive(true);
				hud.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(
					"It took you {0} launches\n" +
					"to get to the moon.\n" +
					"Not many people\n" +
					"has reached that far!\n\n" +
					"Like us on social media\n" +
					"and get the latest\n" +
					"news about our\n" +
					"upcoming titles\n\n" +
					"Thanks for playing!",global.UserData.MoonReachedAt
				);
				// Idle has no case, so the camera stays still from here on.
				state = State.Idle;
				break;
		}
	}
}
