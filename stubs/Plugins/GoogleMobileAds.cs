// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): banners and interstitials that print `ad:` lines.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		private bool visible;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public bool Visible { get { return visible; } }

		// The banner is there at once; it shows only when asked.
		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			if (visible)
			{
				return;
			}
			visible = true;
			Engine.Output("ad: banner shown");
		}

		public void Hide()
		{
			if (!visible)
			{
				return;
			}
			visible = false;
			Engine.Output("ad: banner hidden");
		}

		// Released with the app (on quit): silent.
		public void Destroy()
		{
			visible = false;
		}
	}

	public class InterstitialAd
	{
		// Game seconds (unscaled) an interstitial stays open before it closes by itself: the player has no close command.
		public static float OpenSeconds = 2f;

		private bool loaded;
		private bool destroyed;
		private AdCloser closer;

		public InterstitialAd(string adUnitId)
		{
		}

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosed;

		public bool IsOpen { get { return closer != null; } }

		public void LoadAd(AdRequest request)
		{
			if (destroyed || loaded)
			{
				return;
			}
			loaded = true;
			if (AdLoaded != null)
			{
				AdLoaded(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return loaded && !destroyed;
		}

		public void Show()
		{
			if (!IsLoaded() || closer != null)
			{
				return;
			}
			loaded = false;
			Engine.Output("ad: interstitial shown");
			GameObject go = new GameObject("AdInterstitial");
			UnityEngine.Object.DontDestroyOnLoad(go);
			closer = go.AddComponent<AdCloser>();
			closer.ad = this;
			if (AdOpened != null)
			{
				AdOpened(this, EventArgs.Empty);
			}
		}

		// Closes the open interstitial now, as the user's close button would.
		public void Close()
		{
			if (closer == null)
			{
				return;
			}
			UnityEngine.Object.Destroy(closer.gameObject);
			closer = null;
			Engine.Output("ad: interstitial closed");
			if (AdClosed != null)
			{
				AdClosed(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			destroyed = true;
			if (closer != null)
			{
				UnityEngine.Object.Destroy(closer.gameObject);
				closer = null;
			}
		}
	}

	// Hidden helper on a kept object: counts unscaled game time and closes its interstitial after OpenSeconds.
	public class AdCloser : MonoBehaviour
	{
		public InterstitialAd ad;
		private float time;

		void Update()
		{
			time += Time.unscaledDeltaTime;
			if (ad != null && time >= InterstitialAd.OpenSeconds)
			{
				InterstitialAd a = ad;
				ad = null;
				a.Close();
			}
		}
	}
}
