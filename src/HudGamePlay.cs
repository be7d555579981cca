using UnityEngine;
using System.Collections;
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
		StartCoroutine(ShareScreenshot());
	}
	
	// The screenshot is written at the end of the frame: the old one goes first, and the share waits for the new one.
	private IEnumerator ShareScreenshot()
	{
		string path = Path.Combine(Application.persistentDataPath, "RocketCraze3D.png");
		File.Delete(path);
		Application.CaptureScreenshot("RocketCraze3D.png");
		while(!File.Exists(path))
			yield return null;
		global.Utils.ShareImage("Play ROCKET CRAZE 3D", string.Format("Download and play ROCKET CRAZE 3D from #sollerex at: {0}", Global.StoreLink), path, "png");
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
