/*
 * Survives scene loads and routes banner and interstitial requests to a list of ad partners. Init
 * fills that list, currently AdMob only, and does so only when ads are enabled. Banners rotate to
 * the next partner after each hide. Interstitials show only once a running total of the values
 * passed in reaches 1.
 */
using UnityEngine;

// Master class controlling ad serving at game scene level
// Manages changing banner ad partners and show interstitials
// at decreasing frequencies 
public class Ads : MonoBehaviour
{
	private AdsBase[] ads;
	private int bannerIdx;
	private int interIdx;

	private float showInterstitial = 0.5f;
	private bool adsEnabled;
	private bool isInitialized;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Returns false only when already initialised. With ads disabled it returns true but leaves
	/// isInitialized false, so setting Enabled to true later builds the partner list.
	/// </summary>
	public bool Init(bool enabled)
	{
		if (isInitialized)
		{
			return false;
		}

		adsEnabled = enabled;
		if (!enabled)
		{
			return true;
		}

		ads = new AdsBase[]
		{
			gameObject.AddComponent<AdsAdmob>()
		};

		foreach (AdsBase a in ads)
		{
			a.Init();
		}

		isInitialized = true;

		return true;
	}

	public void ShowBottomBanner()
	{
		if (!Enabled || IsBannerVisible)
		{
			return;
		}

		// go thro' all ad partners, stop when one works
		// to avoid showing 2 ads
		int oldBannerIdx = bannerIdx;
		// Tries each partner at most once, starting from bannerIdx, and gives up after a full
		// cycle.
		while (!ads[bannerIdx].ShowBanner())
		{
			if (++bannerIdx == ads.Length)
			{
				bannerIdx = 0;
			}
			if (bannerIdx == oldBannerIdx)
			{
				break;
			}
		}
	}
	
	public void HideBottomBanner()
	{
		if (!Enabled || !IsBannerVisible)
		{
			return;
		}
		// Moves on to the next partner, so the next banner comes from another partner.
		ads[bannerIdx++].HideBanner();

		if (bannerIdx == ads.Length)
		{
			bannerIdx = 0;
		}
	}

	// Always cache interstitials so that they are ready when necessary
	// Never show until showValue has passed the threshold noted in equation
	public void ShowInterstitial(float showValue)
	{
		if (!Enabled)
		{
			return;
		}

		// The total starts at 0.5. A call with 0.25 gives 0.75; since 0.75 + 0.25 reaches 1 an ad
		// is cached, but 0.75 is below 1 so nothing shows. The next 0.25 call reaches 1 and shows.
		showInterstitial += showValue;

		if (showInterstitial + showValue >= 1f)
		{
			CacheInterstitial();
		}
		if (showInterstitial < 1f)
		{
			return;
		}

		// go thro' all ad partners, stop when one works
		// to avoid showing 2 ads
		int oldInterIdx = interIdx;
		while (!ads[interIdx].ShowInterstitial())
		{
			if (++interIdx == ads.Length)
			{
				interIdx = 0;
			}
			if (interIdx == oldInterIdx)
			{
				// If every partner fails, the total is kept, so the next call tries again.
				return;
			}
		}

		showInterstitial = 0f;
	}

	public void CacheInterstitial()
	{
		if (!Enabled)
		{
			return;
		}

		ads[interIdx].CacheInterstitial();
	}

	/// <summary>
	/// False when there is no ads[bannerIdx], that is until Init has run with ads enabled.
	/// </summary>
	public bool IsBannerVisible
	{
		get
		{
			return ads != null && ads[bannerIdx].IsBannerVisible;
		}
	}

	public bool Enabled
	{
		set
		{
			adsEnabled = value;
			if (!value)
			{
				if (ads != null)
				{
					ads[bannerIdx].HideBanner();
				}
				return;
			}
			
			// Init does nothing and returns false when already initialised, so re-enabling does
			// not add partners twice.
			Init(true);
		}
		get
		{
			return adsEnabled;
		}
	}

	public bool IsInitialized
	{
		get { return isInitialized; }
	}
}
