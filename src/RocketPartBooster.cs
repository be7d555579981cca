/*
 * Runs the booster flame. Prepare loads the flame material and hides it. Enable lights the flame
 * only if some Generator canister holds fuel. While boosting, Update drains the Generator
 * canisters and disables the booster once all are empty. Disable plays the shutdown sound, and
 * Update fades the flame's alpha to zero over that sound's length before hiding it.
 */
using UnityEngine;

public class RocketPartBooster : RocketPartBase
{	
	GameObject flame;
    Color origColor, shutdownColor;
	bool boosting = false;
	float shutdownDelay = 0;

	public float strength = 10;
	public float acceleration = 1;

	public void Prepare(float maxSpeed)
	{
		strength = maxSpeed;
		
		flame = transform.FindChild("BoosterFlame").gameObject;
		flame.GetComponent<Renderer>().material = Resources.Load<Material>("Materials/RocketBoosterFlame");
		flame.layer = LayerMask.NameToLayer("TransparentFX");
		flame.SetActive(false);

        origColor = flame.GetComponent<Renderer>().material.color;
        shutdownColor = new Color(origColor.r, origColor.g, origColor.b, 0);

        global.AudioMgr.SetSoundVolume("Booster", 0.5f);
        global.AudioMgr.SetSoundVolume("BoosterShutdown", 0.5f);
	}

	void Update()
	{
		// Paused frames, where deltaTime is 0, change nothing.
		if (Time.deltaTime == 0)
			return;
		
		if (shutdownDelay > 0)
		{			
			shutdownDelay = Mathf.Max(0, shutdownDelay - Time.deltaTime);

            // The fade factor is the share of shutdown time left: at the start it is 1 (full
            // colour), halfway it is 0.5.
            flame.GetComponent<Renderer>().material.color = Color.Lerp(shutdownColor, origColor, shutdownDelay / global.AudioMgr.GetSoundLength("BoosterShutdown"));
			if (shutdownDelay == 0)
				flame.SetActive(false);			
		}
		
		if (isEnabled())
		{			
			// burn the generator ammo:
			Transform t = gRocket.transform.Find("Meshes");
		    for (int i = 0; i < t.childCount; i++)
			{
				GameObject go = t.GetChild(i).gameObject;

				if (go.name == "Generator")
			    {
					RocketPartCanister part = go.transform.GetComponent<RocketPartCanister>();
					if (part.IsEmpty())
						continue;
					
					// Two units per second come from the first non-empty canister only, so
					// canisters empty one at a time in child order.
					part.Burn(Time.deltaTime*2);
                    rocket.UpgradeNitroUi();
                    break;
			    }
		    }
		    
		    if (!HasGeneratorTanksGotFuel())					
		    	Disable();			
		}
	}
	
	public bool isEnabled()
	{
		return boosting;	
	}
	
	public bool HasGeneratorTanksGotFuel()
	{
		Transform t = gRocket.transform.Find("Meshes");
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject go = t.GetChild(i).gameObject;
			
			if (go.name == "Generator")
			{
				RocketPartCanister part = go.transform.GetComponent<RocketPartCanister>();

				if (!part.IsEmpty())
					return true;
			}
		}
		
		return false;
	}
	
	public void Enable()
	{
		if (!HasGeneratorTanksGotFuel())
			return;
		
		boosting = true;
		// Clearing the delay stops a running fade from hiding the flame that was just relit.
		shutdownDelay = 0;
		flame.SetActive(true);		
		flame.GetComponent<Renderer>().material.color = origColor;
		
		global.AudioMgr.PlaySoundLooped("Booster");
	}	
	
	public void Disable()
	{
		boosting = false;
		shutdownDelay = global.AudioMgr.GetSoundLength("BoosterShutdown");
		
		global.AudioMgr.StopSound("Booster");
		global.AudioMgr.PlaySound("BoosterShutdown");
	}
	
	public override void Damage (float damage)
	{
		base.Damage (damage);
		
		// A booster destroyed while firing is shut off.
		if (health == 0f && boosting)		
			Disable();
	}
}
