/*
 * Runs the main menu. Start fills the launch and record labels, selects the Mission button and
 * syncs the settings labels. Update highlights whichever control is selected. The click handlers
 * log an analytics event and then load a level, open a link or share text, or they drive Animator
 * triggers that switch between the main, settings and credits screens and move the selection to
 * match. The settings handlers flip a stored option and then refresh the label that shows it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

public class HudMainMenu : HudBase
{
	private Global global;
	private GameObject selected;

	// Use this for initialization
	void Start ()
	{
		base.Start();
		
		global = GameObject.Find("/Global").GetComponent<Global>();
		
		Text launchText = transform.FindChild("Main/Mission/Launch").GetComponent<Text>();
		// When MoonReachedAt is nonzero the label shows "Landed at N launch"; otherwise it shows
		// the current launch number.
		launchText.text = (global.UserData.MoonReachedAt != 0) ? string.Format("Landed at {0} launch", global.UserData.MoonReachedAt) : string.Format("Launch {0}", global.UserData.LaunchNumber);

		Text recordText = transform.FindChild("Main/Survival/Record").GetComponent<Text>();
		recordText.text = Utils.TimeToString(global.UserData.SurvivalRecord);
		
		// The previous selection is recorded before Mission is selected, so on the first Update
		// the two differ and Mission gets its highlight and click sound.
		selected = EventSystem.current.currentSelectedGameObject;
		EventSystem.current.SetSelectedGameObject(transform.FindChild("Main/Mission").gameObject);
		
		
		RefreshSfxButton();
		RefreshMusicButton();
		RefreshInputButton();
		RefreshSocialButton();
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
		
		// Selection changes swap the Animator "Selected" flag from the old control to the new one,
		// bring the new one to the front and play a click.
		if((selected != EventSystem.current.currentSelectedGameObject))
		{
			if((selected != null) && selected.GetComponent<Animator>())
			{
				selected.GetComponent<Animator>().SetBool("Selected", false);
			}
			
			selected = EventSystem.current.currentSelectedGameObject;
			
			if((selected != null) && selected.GetComponent<Animator>())
			{
				selected.GetComponent<Animator>().SetBool("Selected", true);
				selected.GetComponent<RectTransform>().SetAsLastSibling();
				global.AudioMgr.PlaySound("Click");
			}
		}
	}
	
	public void OnClickMission()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Mission"));
		GameObject.Find("Global").GetComponent<Global>().LoadLevel("RocketUpgrade");
	}
	
	public void OnClickSurvival()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Survival"));
		GameObject.Find("Global").GetComponent<Global>().LoadLevel("Survival");
	}
	
	public void OnClickSollerex()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Sollerex"));
		
		string url = "https://store.example/apps/dev";		
		Application.OpenURL(url);
	}
	
	public void OnClickFacebook()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Facebook"));
		Application.OpenURL("http://social.example/studio");
	}
	
	public void OnClickGooglePlay()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Google Plus"));
		Application.OpenURL("http://profile.example/studio");
	}
	
	public void OnClickShare()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Share"));
		global.Utils.ShareText("Rocket Craze 3D - Available on Google Play Store", string.Format("Rocket Craze 3D: Download the best #android #rocket #game at {0} @Sollerex", Global.StoreLink));
	}
	
	public void OnClickSettings()
	{
		// Get the animator and trigger the transition to settings
		GetComponent<Animator>().SetTrigger("Settings");
		EventSystem.current.SetSelectedGameObject(transform.FindChild("Back").gameObject);
	}
	
	public void OnClickGoogleGames()
	{
		// A signed-in user sees the survival leaderboard; otherwise the press starts the social
		// sign-in instead.
		if(global.Social.IsAuthenticated)
		{
			global.Social.ShowLeaderboard(Soc.LeaderboardSurvival);
		}
		else
		{
			global.Social.Init();
		}
	}
	
	public void OnClickSfx()
	{
		global.AudioMgr.EnableSound = !global.AudioMgr.EnableSound;
		RefreshSfxButton();
	}
	
	private void RefreshSfxButton()
	{
		Text text = transform.FindChild("Settings/Sfx").GetComponent<Text>();
		text.text = string.Format("SFX {0}", global.AudioMgr.EnableSound ? "ON" : "OFF");
	}
	
	public void OnClickMusic()
	{
		global.AudioMgr.EnableMusic = !global.AudioMgr.EnableMusic;
		RefreshMusicButton();
	}
	
	private void RefreshMusicButton()
	{
		Text text = transform.FindChild("Settings/Music").GetComponent<Text>();
		text.text = string.Format("MUSIC {0}", global.AudioMgr.EnableMusic ? "ON" : "OFF");
	}
	
	public void OnClickInput()
	{
		if(UnityHelper.IsAndroidTV)
		{
			return;
		}
		
		// Only the two known input types swap with each other; any other value is left unchanged,
		// as is the case on Android TV.
		if(global.UserData.InputType == UserData.EnumInputType.Accelerometer)
		{
			global.UserData.InputType = UserData.EnumInputType.Joystick;
		}
		else if(global.UserData.InputType == UserData.EnumInputType.Joystick)
		{
			global.UserData.InputType = UserData.EnumInputType.Accelerometer;
		}
		
		RefreshInputButton();
	}
	
	private void RefreshInputButton()
	{
		// If the input type is neither of these, the label keeps whatever text it already had.
		if(global.UserData.InputType == UserData.EnumInputType.Accelerometer)
		{
			Text text = transform.FindChild("Settings/Input").GetComponent<Text>();
			text.text = "INPUT\nTILT";
		}
		else if(global.UserData.InputType == UserData.EnumInputType.Joystick)
		{
			Text text = transform.FindChild("Settings/Input").GetComponent<Text>();
			text.text = "INPUT\nJOYSTICK";
		}
	}
	
	public void OnClickCredits()
	{
		// Get the animator and trigger the transition to credits
		GetComponent<Animator>().SetTrigger("Credits");
		EventSystem.current.SetSelectedGameObject(transform.FindChild("Back").gameObject);
	}

	public void OnClickBack()
	{
		// Get the animator and trigger the transition to main menu
		GetComponent<Animator>().SetTrigger("Back");
		
		// The state is read right after the trigger is set, before the Animator has moved, so it
		// still names the screen being left. Leaving settings selects the Settings button, and
		// leaving credits selects the Credits button.
		if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HudMM_Settings"))
		{
			EventSystem.current.SetSelectedGameObject(transform.FindChild("Main/Settings").gameObject);
		}
		if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HudMM_Credits"))
		{
			EventSystem.current.SetSelectedGameObject(transform.FindChild("Settings/Credits").gameObject);
		}
	}
	
	public void OnClickQuitGame()
	{
		Application.Quit();
	}
	
	public void OnClearData()
	{
		global.UserData.Clear();
	}
	
	public void BackHwButtonPressed()
	{
		// The back key quits from the main screen and steps back from any other screen.
		if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HudMM_Main"))
		{
			OnClickQuitGame();
		}
		else
		{
			OnClickBack();
		}
	}
	
	public void RefreshSocialButton()
	{
		// The icon and text switch to the scores form only once the user is signed in; the method
		// never switches them back.
		if(global.Social.IsAuthenticated)
		{
			transform.FindChild("Main/GoogleGames/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/UI/HudScores");
			transform.FindChild("Main/GoogleGames/Text").GetComponent<Text>().text = "SCORES";
		}
	}
}
