/*
 * Survival results HUD. Back hides the banner, shows an interstitial, plays the Moon music and
 * loads the main menu. Tweet logs the share and shares a screenshot with the survived time. The
 * hardware back key acts as Back only while that button shows.
 */
using UnityEngine;
using System.IO;

public class HudSurvival : HudCanvas
{
	public void OnBackClick()
	{
		global.Ads.HideBottomBanner();
		global.Ads.ShowInterstitial(1);
		global.AudioMgr.PlayMusic("Moon");
		global.LoadLevel("MainMenu");
	}
	
	public void OnTweetClick()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Share (Survival)"));
		Application.CaptureScreenshot("Survival.png");
		global.Utils.ShareImage("Survival", string.Format("I survived {0}! Download and play at: {1}", Utils.TimeToString(GameObject.Find("Ui/Timer").GetComponent<Timer>().GetTime()), Global.StoreLink), Path.Combine(Application.persistentDataPath, "Survival.png"), "png");
	}
	
	protected override void OnHardwareBackPressed()
	{
		if(BackButtonVisible)
		{
			OnBackClick();
		}
		else
		{
			base.OnHardwareBackPressed();
		}
	}
}
