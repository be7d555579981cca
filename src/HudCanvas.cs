/*
 * Forms the shared in-game HUD. It caches its child widgets in Awake and exposes them as setter
 * properties for meters, counters and button visibility. Each frame Update highlights the selected
 * control, turns a held Submit button into pointer down and up events, and sends Escape to
 * OnHardwareBackPressed. Pausing is deferred to LateUpdate, while resuming happens at once; both
 * paths go through Pause, which also swaps the selection and the bottom ad banner.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

public abstract class HudCanvas : HudBase
{
	protected Global global;
	
	private Rocket rocket;
	private GameObject selected;
	private bool longPressed;
	
	private GameObject bottom;
	private GameObject health;
	private GameObject ammo;
	private GameObject speed;
	private GameObject distance;
	private GameObject fuel;
	private GameObject nitro;
	private GameObject selfDestructButton;
	private GameObject backButton;
	private GameObject tweetButton;
	private GameObject prevSelectedHudObject;
	
	private bool performPause;
	
	private bool adBannerVisible;
	
	void Awake()
	{
		global = GameObject.Find("/Global").GetComponent<Global>();
		rocket = GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>();
		
		bottom = transform.FindChild("Bottom").gameObject;
		health = transform.FindChild("Bottom/Health").gameObject;
		ammo = transform.FindChild("Bottom/Ammo").gameObject;
		speed = transform.FindChild("Bottom/Meter/Speed").gameObject;
		distance = speed.transform.FindChild("Distance").gameObject;
		fuel = transform.FindChild("Bottom/Meter/Fuel").gameObject;
		nitro = transform.FindChild("Bottom/Meter/Nitro").gameObject;
		selfDestructButton = transform.FindChild("Bottom/SelfDestruct").gameObject;
		
		backButton = transform.FindChild("Back").gameObject;
		tweetButton = transform.FindChild("Tweet").gameObject;
		
		adBannerVisible = global.Ads.IsBannerVisible;
	}
	
	// Use this for initialization
	protected void Start ()
	{
		base.Start();
		
		if(UnityHelper.IsAndroidTV)
		{
			// On Android TV the canvas reference resolution is shrunk to 70% of its set value.
			GetComponent<CanvasScaler>().referenceResolution *= 0.7f;
		}
		
		SelfDestructVisible = false;
		BackButtonVisible = false;
		tweetButton.SetActive(false);
		
		Fuel = 100;
		Nitro = 100;
		
		Paused = false;
	}
	
	void LateUpdate ()
	{
		// A pause requested during this frame takes effect only here, after all Update calls have
		// run.
		if(performPause)
		{
			Pause(true);
			performPause = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
		
		// When the selection changes, the old control's Animator "Selected" flag is cleared and
		// the new one's is set. SetAsLastSibling draws the new control above its siblings, and a
		// click sound plays.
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
		
		// While Submit is held, a pointer-down event is sent every frame. On the first frame after
		// release, a single pointer-up goes to the control that is then selected.
		if(Input.GetButton("Submit") && selected)
		{
			ExecuteEvents.Execute(selected, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
			longPressed = true;
		}
		else if(longPressed)
		{
			ExecuteEvents.Execute(selected, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
			longPressed = false;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnHardwareBackPressed();
		}
	}
	
	void OnApplicationPause(bool pause)
	{
		Paused = pause;
	}
	
	public bool Paused
	{
		get
		{
			// The global audio pause flag serves as the HUD's pause state.
			return AudioListener.pause;
		}
		set
		{
			if(value)
			{
				performPause = true;
			}
			else
			{
				Pause(false);
			}
		}
	}
	
	private void Pause(bool value)
	{
		AudioListener.pause = value;
		Camera.main.GetComponent<CameraController>().Paused = value;
		transform.FindChild("Pause/Text").gameObject.SetActive(value);
		transform.FindChild("Pause/Resume").gameObject.SetActive(value);
		bottom.SetActive(!value);
		
		if(value)
		{
			// The current selection is stored so that unpausing can restore it, and Resume is
			// selected so a controller can leave the pause screen.
			prevSelectedHudObject = EventSystem.current.currentSelectedGameObject;
			EventSystem.current.SetSelectedGameObject(transform.FindChild("Pause/Resume").gameObject);
			adBannerVisible = global.Ads.IsBannerVisible;
			global.Ads.ShowBottomBanner();
		}
		else
		{
			EventSystem.current.SetSelectedGameObject(prevSelectedHudObject);
			
			// Hide banner
			if(!adBannerVisible)
			{
				global.Ads.HideBottomBanner();
			}
		}
	}
	
	public void OnResumeClick()
	{
		Paused = false;
	}
	
	public void OnSelfDestructClick()
	{
		rocket.Explode();
	}
	
	public float Health
	{
		set
		{
			health.GetComponent<Slider>().value = value;
		}
		
		get
		{
			return health.GetComponent<Slider>().value;
		}
	}
	
	public float Ammo
	{
		set
		{
			Text text = ammo.GetComponentInChildren<Text>();
			// The cast drops the fraction, so 3.7 shows as "3".
			int n = (int) value;
			text.text = n.ToString();
		}
	}
	
	public float Speed
	{
		set
		{
			speed.GetComponent<AnalogMeter>().Value = value;
		}
	}
	
	public int Distance
	{
		set
		{
			// The distance is zero-padded to six digits, so 42 shows as "000042".
			distance.GetComponent<Text>().text = string.Format("{0:000000}", value);
		}
	}
	
	public float Fuel
	{
		set
		{
			fuel.GetComponent<AnalogMeter>().Value = value;
		}
	}
	
	public float Nitro
	{
		set
		{
			nitro.GetComponent<AnalogMeter>().Value = value;
		}
	}
	
	public bool SelfDestructVisible
	{
		set
		{
			selfDestructButton.SetActive(value);
			
			if(value)
			{
				// Showing the button also selects it, so controller input reaches it without
				// navigation.
				EventSystem.current.SetSelectedGameObject(selfDestructButton);
			}
		}
	}
	
	public bool BackButtonVisible
	{
		set
		{
			backButton.SetActive(value);
		
			if(value)
			{
				EventSystem.current.SetSelectedGameObject(backButton);
			}
		}
		get
		{
			return backButton.activeSelf;
		}
	}
	
	public bool TweetButtonVisible
	{
		set
		{
			// On Android TV this is ignored, so the tweet button stays hidden as Start left it.
			if(!UnityHelper.IsAndroidTV)
			{
				tweetButton.SetActive(value);
			}
		}
	}
	
	public bool SpeedVisible
	{
		set
		{
			speed.SetActive(value);
		}
	}
	
	public bool FuelVisible
	{
		set
		{
			fuel.SetActive(value);
		}
	}
	
	public bool NitroVisible
	{
		set
		{
			nitro.SetActive(value);
		}
	}
	
	public bool HealthVisible
	{
		set
		{
			health.SetActive(value);
		}
	}
	
	public bool AmmoVisible
	{
		set
		{
			ammo.SetActive(value);
		}
	}
	
	protected virtual void OnHardwareBackPressed()
	{
		// By default the hardware back key toggles pause.
		Paused = !Paused;
	}
}
