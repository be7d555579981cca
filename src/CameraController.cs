/*
 * Drives the gameplay camera. FixedUpdate follows the player, zooming out with speed, leading with
 * the player's vertical velocity and adding shake. LateUpdate ends the level at the top of the
 * world, starts shakes from boosters or shooting, runs the post-explosion slow motion, and scales
 * rain with altitude. Time.timeScale and fixedDeltaTime are global, so TimeScale and OnDestroy
 * keep audio pitch and those settings in step.
 */
using UnityEngine;
public class CameraController : MonoBehaviour {
	
	/// <summary>
	/// After an explosion timePassed goes from 0 to 1 while slowing, then back to 0 about six times
	/// slower, then stays finished.
	/// </summary>
	private enum AfterExplosionState {
		SlowingDown,
		SpeedingUp,
		SlowMotionFinished
	}
	
	private GameObject  player;
	private GameObject  fade;
	private GameObject  worldCam;
	private GameObject	lightCam;
	private GameObject  bgCamera;
	
	private Color 		fadeColor;
	private Color 		backgroundColor;
	
	/// <summary>
	/// Camera z; FixedUpdate eases it toward negative targets.
	/// </summary>
	private float   	zoom = -100;
	
	private float	   	posOffsetY = 0;
	
	private bool		rocketExploded = false;
	private Vector3		explosionPoint;
	public AnimationCurve	afterExplosionCurve;
	private TwoValuesCurved	fixedDt;
	private TwoValuesCurved timeScale;
	private float 		timePassed = 0;
	private AfterExplosionState	afterExplosionState;
	
	private float	   	shakeTime = 0;
	private float	   	shakeTimeMax = 0;
	private float	   	shakeStrength = 0;
	
	private GameObject	rain;
	private Global global;
	private HudCanvas hud;
	private Game game;
	
	void Awake() {
		global = GameObject.Find("/Global").GetComponent<Global>();
		hud = GameObject.Find("/HudCanvas").GetComponent<HudCanvas>();
		game = GameObject.Find("/Game").GetComponent<Game>();
		
		player   = GameObject.FindWithTag("Player");
		fade     = GameObject.Find("Fade");
		worldCam = transform.FindChild("CameraWorld").gameObject;
		lightCam = transform.FindChild("CameraLight").gameObject;
		bgCamera = GameObject.FindWithTag("BackgroundCamera");
		rain	 = (transform.FindChild("Rain") != null ) ? transform.FindChild("Rain").gameObject : null;
		backgroundColor = GetComponent<Camera>().backgroundColor;
		
		// Both are built from the current value and a quarter of it, and are sampled at timePassed
		// during slow motion.
		timeScale = new TwoValuesCurved(Time.timeScale,		   Time.timeScale * 0.25f, afterExplosionCurve);
		fixedDt   = new TwoValuesCurved(Time.fixedDeltaTime, Time.fixedDeltaTime * 0.25f, afterExplosionCurve);
	}
	
	// Use this for initialization
	void Start ()
	{
	    rocketExploded = false;

	    player.GetComponent<Rocket>().Init();
	}
	
	void OnDestroy(){
		// Time settings are global, so they are reset to defaults when this camera is destroyed
		// after slow motion.
		Time.fixedDeltaTime = 0.02f;
		TimeScale = 1;
	}
    
	// Update is called once per frame
    void LateUpdate()
    {
        if (hud.Paused) {
			return;
		}
        if (!BuildScene.VerticalWrap)
        {
            // Reaching 99% of the world height (9900 of 10000) saves the result and loads the
            // landing level.
            if (transform.position.y > BuildScene.WorldHeight * 0.99f)
            {
				GameObject.Find("Ui/Results").GetComponent<FlightResultsMoonMission>().SaveToUserData(true);
                global.LoadLevel("MoonLanding");
            }
        }
		
		// Calling Shake every frame restarts it, so it lasts as long as the boosters fire or the
		// shooting continues.
		if(player.GetComponent<Rocket>().BoostersEnabled) {
			Shake(2.0f, 7.0f);
		}
		else if(player.GetComponent<Rocket>().IsShooting()) {
			Shake(0.5f, 5.0f);
		}
	

		if(shakeTime != 0) {
			// Counts down in scaled time; strength is cleared at zero so any new Shake can take
			// over.
			shakeTime = Mathf.Max(0, shakeTime - Time.deltaTime);
			if(shakeTime == 0) {
				shakeStrength = 0;
			}
		}
		
		if(rocketExploded) {

			zoom = Mathf.Lerp(zoom, -110.0f, Time.deltaTime * 0.5f);
			
			switch(afterExplosionState){
				case AfterExplosionState.SlowingDown:
					// Advancing by scaled deltaTime while the time scale drops makes this phase
					// take longer in real time.
					timePassed = Mathf.Min(timePassed + Time.deltaTime, 1);
					
					Time.fixedDeltaTime = fixedDt.GetValueAt(timePassed);
					TimeScale 			= timeScale.GetValueAt(timePassed);
					
					if(timePassed == 1) {
						afterExplosionState = AfterExplosionState.SpeedingUp;
					}
					break;
				
				case AfterExplosionState.SpeedingUp:
					// Going back from 1 to 0 at 0.16 per scaled second takes 6.25 scaled seconds.
					timePassed = Mathf.Max(0, timePassed - Time.deltaTime * 0.16f);
					
					Time.fixedDeltaTime = fixedDt.GetValueAt(timePassed);
					TimeScale 			= timeScale.GetValueAt(timePassed);
					
					if(timePassed == 0) {
						afterExplosionState = AfterExplosionState.SlowMotionFinished;
					}
					break;
			}
		}
		
		if(game != null && game.IsRaining) {
			// Rain factor is 1 at ground level and 0 from half the world height up; at y 2500
			// emission is 250 and volume 0.5.
			rain.SetActive(GetRainFactor() != 0);
			if(rain.activeSelf) {
				rain.GetComponent<ParticleSystem>().emissionRate = 500 * GetRainFactor();
				rain.GetComponent<AudioSource>().volume = GetRainFactor();
			}
		}
	}

    void FixedUpdate() {
		float playerViewMax     = player.GetComponent<Rocket>().viewScope.min;
		float playerViewDistMax = player.GetComponent<Rocket>().GetMaxViewDistance(); 
		if(!rocketExploded) {
			// Target zoom grows with speed at 1.8 per unit, bounded by the rocket's minimum and
			// maximum view distances, so speed 50 aims at -90 if that lies within them; the 0.02
			// factor eases toward it each step.
			zoom = Mathf.Lerp(zoom, Mathf.Min(-playerViewMax, Mathf.Max(-playerViewDistMax, -1.8f * player.GetComponent<Rigidbody>().velocity.magnitude)), 0.02f);
		}
		else {
			zoom = Mathf.Lerp(zoom, -player.GetComponent<Rocket>().GetMaxViewingDistanceAt(Rocket.UpgradesCount), 0.02f);
		}
		float yVal = player.GetComponent<Rigidbody>().velocity.y;
		// Vertical lead is the player's y velocity clamped to a limit between 5 and 40, chosen by
		// the upgrade level.
		float yMax = Mathf.Lerp(5, 40, player.GetComponent<Rocket>().controller.upgradeWindow / Rocket.UpgradesCount);
		yVal = Mathf.Max(-yMax, Mathf.Min(yVal, yMax));
		posOffsetY = Mathf.Lerp(posOffsetY, yVal, 0.02f);
		Vector3 pos = new Vector3(player.transform.position.x, player.transform.position.y + posOffsetY, zoom);
        transform.position = pos;
		
		if(shakeTime != 0) {
			// Offset shrinks linearly as the shake runs out and scales with strength and frame
			// time; the background camera tilts at half the angle.
			float modulation = Mathf.Lerp(0, 1, shakeTime / shakeTimeMax) * (Time.deltaTime * shakeStrength);
			transform.position += Random.onUnitSphere * modulation;
		
			// Integer Range excludes the upper bound, giving -3 to 2.
			int direction = UnityEngine.Random.Range(-3, 3);
			transform.rotation = Quaternion.AngleAxis(direction * modulation, Vector3.back);
			bgCamera.transform.rotation = Quaternion.AngleAxis(direction * 0.5f * modulation, Vector3.back);
		}
        if (!BuildScene.VerticalWrap)
        {
            // Keeps the camera from dropping below y 25 when the world does not wrap.
            if (transform.position.y <= 25)
            {
                transform.position = new Vector3(transform.position.x, 25, transform.position.z);
            }
        }
    }
	
	/// <summary>
	/// A weaker shake never interrupts a stronger one in progress.
	/// </summary>
	public void Shake(float time, float strength) {
		if(strength >= shakeStrength) {
			shakeTimeMax = time;
			shakeTime 	 = time;
			shakeStrength = strength;
		}
	}
	
	/// <summary>
	/// Returns 1 at the bottom, falling linearly to the 0.05 floor at 85% of world height (8500 of
	/// 10000).
	/// </summary>
	public float GetFadeFactor() {
		float distFactor = Mathf.Min(transform.position.y / (BuildScene.WorldHeight * 0.85f), 1);
		return Mathf.Max(0.05f, (1.0f - distFactor));
	}

	public float GetRainFactor() {
		return 1f - Mathf.Clamp01(transform.position.y / (BuildScene.WorldHeight * 0.5f));
	}
	
	/// <summary>
	/// Strength 13 exceeds the booster shake of 7, so the explosion shake takes over; setting
	/// rocketExploded starts the slow-motion sequence in LateUpdate.
	/// </summary>
	public void RocketExploded() {
		rocketExploded = true;
		explosionPoint = player.transform.position;
		const float strength = 13;
		Shake(1.5f, strength);

		var timer = GameObject.Find("Ui/Timer");
		if (timer != null)
		{
			timer.GetComponent<Timer>().StopTiming();
		}


		global.Ads.CacheInterstitial();
		global.Ads.ShowBottomBanner();
	}
	
	public float GetDistanceInRelationToWorld(){
		return transform.position.y / BuildScene.WorldHeight;
	}
	
	public float GetFrustumHeightAt(float distance) {
        return 2.0f * distance * Mathf.Tan(GetComponent<Camera>().fieldOfView * 0.5f * Mathf.Deg2Rad);
    }

    public float GetFrustumWidthAt(float distance) {
        float frustumHeight = GetFrustumHeightAt(distance);
        return frustumHeight * GetComponent<Camera>().aspect;
    }
	
	public bool Paused {
		set {
			// Unpausing restores the time scale for the current slow-motion point rather than 1.
			TimeScale = (value) ? 0 : timeScale.GetValueAt(timePassed);
		}
	}
	
	/// <summary>
	/// Setting the time scale also sets the global audio pitch, so sound slows with gameplay.
	/// </summary>
	public float TimeScale {
		get {
			return Time.timeScale;
		}
		
		set {
			Time.timeScale = value;
			if(global != null) {
				global.AudioMgr.GlobalPitch = value;
			}
		}
	}
}
