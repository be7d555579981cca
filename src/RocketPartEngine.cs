/*
 * Controls the main engine. Prepare stores the burn rate and scales the fumes and light by the
 * engine upgrade level; it must run before Update, which uses them. Update ties fume emission and
 * light flicker to the throttle. Burn drains the first non-empty FuelTank, restarting sound and
 * fumes as needed, and switches to the out-of-fuel state once every tank is empty. UpgradeUi
 * reports the remaining fuel as a share of the capacity summed in Start.
 */
using UnityEngine;

public class RocketPartEngine : RocketPartBase
{
	float burnValue;
	[Range(0, 100)]	int throttle;
	
	ParticleSystem[] fumes;				// engine fume
	Light light;						// engine light
	float origIntensity;
	float[] origEmissionRate;

	float maxUiValue;
	HudCanvas hud;
	
	public void Prepare(float amount)
	{
		burnValue = amount;
		throttle = 100;
		
		fumes = transform.FindChild("Fumes").GetComponentsInChildren<ParticleSystem>();
		origEmissionRate = new float[fumes.Length];
		// The level fraction blends between 40% and 100% of the original fume speed and size; at
		// the top level the originals are kept.
		float key = rocket.controller.upgradeEngine/(float)Rocket.UpgradesCount;
		for (int i=0; i<fumes.Length; i++)
		{
			float origSpeed = fumes[i].startSpeed;
			float origSize = fumes[i].startSize;
			
			fumes[i].startSpeed = Mathf.Lerp(origSpeed * 0.4f, origSpeed, key);
			fumes[i].startSize = Mathf.Lerp(origSize * 0.4f, origSize, key);
			
			// Raising the render queue draws the fumes after objects in their default queue.
			fumes[i].GetComponent<Renderer>().material.renderQueue += 1000;
			origEmissionRate[i] = fumes[i].emissionRate;
		}
		
		light = transform.GetComponentInChildren<Light>();
		origIntensity = Mathf.Lerp(light.intensity * 0.2f, light.intensity, key);

	    global.AudioMgr.SetSoundVolume("Engine", 0.5f);
	}
	
	void Awake()
	{
		base.Awake();

        hud = GameObject.Find("/HudCanvas") != null ? GameObject.Find("/HudCanvas").GetComponent<HudCanvas>() : null;
	}

	void Start()
	{
		Transform t = gRocket.transform.Find("Meshes");
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject go = t.GetChild(i).gameObject;
			
			if (go.name == "FuelTank")
			{
				RocketPartCanister part = go.transform.GetComponent<RocketPartCanister>();
                // Capacity is summed once at Start and is the denominator for the HUD fuel
                // percentage.
                maxUiValue += part.canister.second;
			}
		}
	}

	void Update()
	{
		if (Time.deltaTime == 0)
			return;
		
		// Emission never drops below half: throttle 20 gives 0.5 and throttle 80 gives 0.8.
		float entry = Mathf.Max(0.5f, GetThrottle()/100.0f);
		
		for (int i=0; i<fumes.Length; i++)
			fumes[i].emissionRate = origEmissionRate[i] * entry;
		
		// flare up/down
		light.intensity = origIntensity * entry * Random.Range(1.0f, 0.75f);
	}
	
	public int GetThrottle()
	{
		return throttle;		
	}
	
	public void AdjustThrottle(int t)
	{
		// A detached engine ignores throttle changes.
		if (transform.parent == null)
			return;
					
		// limit
		throttle = Mathf.Min(Mathf.Max(0, throttle + t), 100);
		
		if (throttle == 0)
		{
			Stop();
		}
		else
		{
			// see if we have fuel, if not, stop
			Transform meshes = gRocket.transform.Find("Meshes");
			for (int i = 0; i < meshes.childCount; i++)
			{
				GameObject go = meshes.GetChild(i).gameObject;
				
				if (go.name == "FuelTank")
				{
					RocketPartCanister part = go.transform.GetComponent<RocketPartCanister>();
					if (!part.IsEmpty())
					{
						// Volume follows throttle up to 0.5: throttle 50 gives 0.25.
						global.AudioMgr.SetSoundVolume("Engine", GetThrottle()/100.0f * 0.5f);
			    		for (int j = 0; j < fumes.Length; j++)
							if (!fumes[j].isPlaying)
								fumes[j].Play();
						
						return;
					}
				}
			}
		}
	}
	
	public bool Burn(float dt)
	{
		// At zero throttle nothing burns, and the out-of-fuel handling below is not reached.
		if (throttle == 0)
			return false;
			
		// burn the amount
		Transform t = gRocket.transform.Find("Meshes");
		for (int i=0; i<t.childCount; i++)
		{
			GameObject go = t.GetChild(i).gameObject;
			
			if (go.name == "FuelTank" )
			{
				RocketPartCanister part = go.transform.GetComponent<RocketPartCanister>();
				if (part.IsEmpty())
					continue;

				// Fuel used is burnValue × dt × throttle share: 2 × 0.02 × 0.5 = 0.02 units.
				part.Burn(burnValue * dt * (throttle/100.0f));
					
				// The first burn after a stop brings back sound, light and fumes.
				if (!global.AudioMgr.IsPlayingSound("Engine"))
                {
                    global.AudioMgr.PlaySoundLooped("Engine");
		    		light.enabled = true;					
		    		Resume();
                }

			    UpgradeUi();

		   		return true;
			}
		}
		
		// stop burning
		if (light.enabled)
		{
			Stop();
			GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().QueuedPopUp("Out of fuel!");

            GameObject.Find("/HudCanvas").GetComponent<HudCanvas>().SelfDestructVisible = true;
		}
	
		return false;
	}

	public void UpgradeUi()
	{
        float currentSum = 0;
		Transform t = gRocket.transform.Find("Meshes");
		for (int i=0; i<t.childCount; i++)
		{
			GameObject go = t.GetChild(i).gameObject;
			
			if (go.name == "FuelTank" )
			{
				RocketPartCanister part = go.transform.GetComponent<RocketPartCanister>();
                currentSum += part.canister.first;
			}
		}

        if (hud != null)
	        hud.Fuel = (currentSum / maxUiValue) * 100f;
	}

	public override void Damage (float damage)
	{
		base.Damage (damage);
		
		if (health == 0f)
			Stop();
	}
	
	public void Stop()
	{
		global.AudioMgr.StopSound("Engine");

		light.enabled = false;
		for (int i = 0; i < fumes.Length; i++)
			fumes[i].Stop();
	}

	public void Resume()
	{
			// start fumes, if we got fuel
			AdjustThrottle(0);
	}
}
