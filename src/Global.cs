using UnityEngine;

// Global game controller, should be only script in scene
// Handles connections between stand-alone classes and system instantiation
public class Global : MonoBehaviour 
{
	public static string StoreLink = "http://store.example/app";

	private static bool created;

	// Global services
	private Transform analytics;
	private Transform audioMgr;
	private Transform inappBilling;
	private Transform pool;

	// Global modules
	private Ads  ads;
	private Soc  social;
	private UserData userData;
	private Utils utils;

	void Awake()
	{
		if (created)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			created = true;

			analytics = transform.FindChild("GoogleAnalytics");
			audioMgr = transform.FindChild("AudioMgr");
			inappBilling = transform.FindChild("InAppBilling");
			pool = transform.FindChild("Pool");

			ads = GetModule<Ads>("Ads");
			userData = GetModule<UserData>("UserData");
			social = GetModule<Soc>("Social");
			utils = GetModule<Utils>("Utils");
			
			AudioMgr.Init(this);
			UserData.Init(this);

			if (!Ads.Init(!UserData.FullVersion))
			{
				Ads.Enabled = !UserData.FullVersion;
			}
		}
	}

	private void Start()
	{
#if UNITY_ANDROID
		Analytics.LogScreen(string.Format("Rocket Craze 3D (Android{0})", UnityHelper.IsAndroidTV ? " TV" : string.Empty));
#endif

#if UNITY_IOS
		Analytics.LogScreen("Rocket Craze 3D (iOS)");
#endif
		Analytics.StartSession();

		AudioMgr.PlayMusic("Moon");
		InAppBilling.Initialize();

		InitSocial();
	}

	public void LoadLevel(string levelName)
	{
		GameObject loading = GameObject.Find("/HudCanvas/Loading");
		if (loading != null)
		{
			foreach (RectTransform elem in loading.transform)
			{
				elem.gameObject.SetActive(true);
			}
			loading.transform.SetAsLastSibling();
		}

		Pool.Recollect();
		AudioMgr.StopAllSounds();
		AudioMgr.ClearSceneAudioSources();
		Application.LoadLevel(levelName);
	}

	private void InitSocial()
	{
		Social.OnAuthenticated = OnSocialAuthenticated;
		Social.LeaderboardsIds = new string[] { Soc.LeaderboardSurvival };

		if (UserData.SocialAuthenticated || (UnityHelper.IsAndroidTV && UserData.SocialInquiry))
		{
			Social.Init();
		}	
	}

	private void OnSocialAuthenticated(bool success)
	{
		if (success)
		{
			UserData.SocialAuthenticated= true;
			HudMainMenu hudMainMenu = GameObject.Find("/HudCanvas") != null ? GameObject.Find("/HudCanvas").GetComponent<HudMainMenu>() : null;
			if (hudMainMenu != null)
			{
				hudMainMenu.RefreshSocialButton();
			}
		}
	}

	public GoogleAnalyticsV4 Analytics
	{
		get { return analytics.GetComponent<GoogleAnalyticsV4>(); }
	}
	public AudioMgr AudioMgr
	{
		get { return audioMgr != null ? audioMgr.GetComponent<AudioMgr>() : null; }
	}
	public InAppBilling InAppBilling
	{
		get { return inappBilling != null ? inappBilling.GetComponent<InAppBilling>() : null; }
	}
	public Pool Pool
	{
		get
		{
			Pool pool = this.pool.GetComponent<Pool>();
			if (!pool.IsInitialised)
			{
				pool.Initialize();
			}
			return pool;
		}
	}

	private T GetModule<T>(string name)
	{
		GameObject instance	= GameObject.Find(string.Format("/{0}", name));
		Transform @internal	= transform.FindChild(name);

		if (instance != null)
		{
			if (@internal != null)
			{
				DestroyImmediate(@internal.gameObject);
			}

			instance.transform.SetParent(transform);
			return instance.GetComponent<T>();
		}
		return @internal.GetComponent<T>();
	}

	public Ads Ads
	{
		get { return ads; }
	}
	public UserData UserData
	{
		get { return userData; }
	}
	public Soc Social
	{
		get { return social; }
	}
	public Utils Utils
	{
		get { return utils; }
	}
}
