/*
 * Handles pickups touching the hull, recognized by the collider object's name. Repair kits raise
 * health, coins add to the flight results and spawn a star burst, and ammo, nitro and fuel top up
 * the matching canisters. Each pickup plays a sound, leaves the scene and refreshes its HUD
 * readout. Awake finds the rocket tagged Player; Start finds Global and, if present, the results
 * panel.
 */
using UnityEngine;

public class RocketHull : MonoBehaviour
{
	Global global;
	GameObject gRocket;
	Rocket rocket;
	FlightResults flightResults;
	
	void Awake()
	{
        gRocket = GameObject.FindGameObjectWithTag("Player");
        rocket = gRocket.GetComponent<Rocket>();
	}

    void Start()
    {
		global = GameObject.Find("Global").GetComponent<Global>();

		// Without a "Ui/Results" object flightResults stays null, and coin pickups rely on it.
		if (GameObject.Find("Ui/Results") != null)
			flightResults = GameObject.Find("Ui/Results").GetComponent<FlightResults>();
	}

    void OnTriggerEnter(Collider other)
    {
		if (other.name == "RepairKey")
		{
			global.AudioMgr.PlaySound("Repair");
			
			rocket.IncreaseHealth(10);		
							
			LayerEntityBase baseEntity = other.GetComponent<LayerEntityBase>();
			if (baseEntity != null)
				baseEntity.RemoveFromScene(gRocket);			
			
            rocket.UpgradeHealthUi();
		}
		else if (other.name == "Coin")
		{
			global.AudioMgr.PlaySound("Coin");
			flightResults.AddCoin();

			PoolItem poolItem = other.GetComponent<PoolItem>();
			LayerEntityBase baseEntity = other.GetComponent<LayerEntityBase>();
			// A world coin (not flickering) leaves through its entity, which returns it to the pool once
			if (baseEntity != null && !other.GetComponent<CoinFlickering>().enabled)
				baseEntity.RemoveFromScene(gRocket);
			else if (poolItem != null)
				poolItem.ReturnToPool();
			// The pool is looked up by tag on each coin pickup.
			Pool pool = GameObject.FindGameObjectWithTag("Pool").GetComponent<Pool>();
			ParticleSystem starsBurstSmall = pool.Fetch<ParticleSystem>("StarsBurst");
			starsBurstSmall.transform.position = other.transform.position;
			starsBurstSmall.Play();
		}
        else if (other.name == "AmmoBox" && rocket.IsAmmoAvailable())
        {
            global.AudioMgr.PlaySound("Repair");

            LayerEntityBase baseEntity = other.GetComponent<LayerEntityBase>();
            if (baseEntity != null)
                baseEntity.RemoveFromScene(gRocket);            

            // The units pour into the canisters in list order, and each Fill hands its overflow to
            // the next. With canisters missing 4 and 8, the first takes 4 and the second takes the
            // remaining 6; whatever is left after the last canister is dropped.
            float amount = 10;
			for (int i=0; i<rocket.ammo.Count && amount>0.0f; i++)			
                amount = rocket.ammo[i].GetComponent<RocketPartCanister>().Fill(amount);			
			
			rocket.UpgradeAmmoUi();
        }
		else if (other.name == "Nitro" && rocket.IsNitroAvailable())
		{
            global.AudioMgr.PlaySound("Ufo000Shield004");

            LayerEntityBase baseEntity = other.GetComponent<LayerEntityBase>();
            if (baseEntity != null)
                baseEntity.RemoveFromScene(gRocket);            

            float amount = 10;
			for (int i=0; i<rocket.generator.Count && amount>0.0f; i++)			
                amount = rocket.generator[i].GetComponent<RocketPartCanister>().Fill(amount);			
			
			rocket.UpgradeNitroUi();
		}
        else if (other.name == "Fuel" && rocket.IsFuelAvailable())
        {
			// Refuelling after running dry hides the self-destruct button again.
			if (rocket.IsOutOfFuel)
		    {
			    GameObject.Find("/HudCanvas").GetComponent<HudCanvas>().SelfDestructVisible = false;
		    }

            global.AudioMgr.PlaySound("FuelFillUp");

            LayerEntityBase baseEntity = other.GetComponent<LayerEntityBase>();
            if (baseEntity != null)
                baseEntity.RemoveFromScene(gRocket);            

            // Fuel boxes give 3 units, against 10 for ammo and nitro.
            float amount = 3;
            for (int i = 0; i < rocket.fuelTank.Count && amount > 0.0f; i++)
                amount = rocket.fuelTank[i].GetComponent<RocketPartCanister>().Fill(amount);

            rocket.UpgradeFuelUi();
        }
    }
}
