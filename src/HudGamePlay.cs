using UnityEngine;
using System.IO;

public class HudGamePlay : HudCanvas
{
	public void OnBackClick()
	{
		global.Ads.HideBottomBanner();
		global.Ads.ShowInterstitial(1);
		GameObject.Find("Ui/Results").GetComponent<FlightResultsMoonMission>().SaveToUserData(false);
		global.LoadLevel("RocketUpgrade");
	}
	
	public void OnTweetClick()
	{
		global.Analytics.LogEvent(new EventHitBuilder().SetEventCategory("Button Pressed").SetEventAction("Share (Mission)"));
		Application.CaptureScreenshot("RocketCraze3D.png");
		global.Utils.ShareImage("Play ROCKET CRAZE 3D", string.Format("Download and play ROCKET CRAZE 3D from #sollerex at: {0}", Global.StoreLink), Path.Combine(Application.persistentDataPath, "RocketCraze3D.png"), "png");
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
