/*
 * The AdMob partner for Ads. Init builds one shared ad request and creates a bottom smart banner,
 * except on Android TV. It loads the banner and hides it at once, so it stays hidden until
 * ShowBanner. The interstitial is created and loaded lazily, and only shown when loaded. While one
 * is open, music and sound are muted and their earlier settings saved. On close those settings
 * come back and the interstitial is destroyed, so the next cache builds a fresh one.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdsAdmob : AdsBase 
{
	private const string bannerUid = "ADMOB_BANNER_UNIT_ID";
	private const string interstitialUid = "ADMOB_INTERSTITIAL_UNIT_ID";

	private AdRequest request;
	private BannerView admobBannerView;
	private InterstitialAd admobInterstitial;
	
	private bool musicEnabled;
	private bool soundEnabled;
	private bool bannerVisible;
		
	public override void Init() 
	{
		request = new AdRequest.Builder().Build();

		if (!UnityHelper.IsAndroidTV)
		{
			admobBannerView = new BannerView(bannerUid, AdSize.SmartBanner, AdPosition.Bottom);
			
			admobBannerView.LoadAd(request);
			
			HideBanner();
		}
	}
	
	public override bool ShowBanner() 
	{
		// With no banner, as on Android TV, this returns false so Ads moves on to the next
		// partner.
		if (admobBannerView != null)
		{
			admobBannerView.Show();
			bannerVisible = true;
			return true;
		}
		return false;
	}
	
	public override void HideBanner() 
	{
		if (admobBannerView != null)
		{
			admobBannerView.Hide();
			bannerVisible = false;
		}
	}

	public override bool IsBannerVisible
	{
		get 
		{
			return bannerVisible;
		}
	}

	public override void CacheInterstitial() 
	{
		// The event handlers are attached once per interstitial object, because a new one is built
		// only after HandleAdClosed clears the field.
		if (admobInterstitial == null) 
		{
			admobInterstitial = new InterstitialAd(interstitialUid);
			
			admobInterstitial.AdOpened += HandleAdOpened;	
			admobInterstitial.AdClosed += HandleAdClosed;
		}		
		if (!admobInterstitial.IsLoaded()) 
		{
			admobInterstitial.LoadAd(request);			
		}		
	}
	
	public override bool ShowInterstitial() 
	{		
		// Caching first means a show call can also start a load. If that load is not finished yet,
		// this returns false.
		CacheInterstitial();
		
		if (admobInterstitial.IsLoaded()) 
		{
			admobInterstitial.Show();
			return true;
		}	
		return false;
	}
	
	void HandleAdOpened(object sender, EventArgs args) 
	{
		AudioMgr audioMgr = GameObject.Find("Global").GetComponent<Global>().AudioMgr;

		if (audioMgr != null)
		{
			// Stores the player's settings before muting them, so closing the ad restores them
			// rather than forcing audio on.
			musicEnabled = audioMgr.EnableMusic;
			soundEnabled = audioMgr.EnableSound;

			audioMgr.EnableMusic = false;
			audioMgr.EnableSound = false;
		}
	}
	
	void HandleAdClosed(object sender, EventArgs args) 
	{
		AudioMgr audioMgr = GameObject.Find("Global").GetComponent<Global>().AudioMgr;

		if (audioMgr != null)
		{
			audioMgr.EnableMusic = musicEnabled;
			audioMgr.EnableSound = soundEnabled;
		}
		
		if (admobInterstitial != null) 
		{
			admobInterstitial.Destroy();
			admobInterstitial = null;
		}
	}

	/// <summary>
	/// Releases the native ad objects when the app exits.
	/// </summary>
	void OnApplicationQuit() 
	{
		if (admobInterstitial != null) 
		{
			admobInterstitial.Destroy();
		}
		if (admobBannerView != null) 
		{
			admobBannerView.Destroy();
		}
	}
}
