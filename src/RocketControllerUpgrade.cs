/*
 * Shows the rocket on the upgrade screen and prices its parts. Setup refreshes the mesh, places it
 * above its parent, and destroys the flight-only children and the root Rigidbody so the model
 * stays still. GetPrice maps a part name and level onto that part's price curve. Update only
 * counts down immobilization.
 */
using UnityEngine;

public class RocketControllerUpgrade : RocketController
{
    Transform tMainCamera, tRocket;
    Rocket rocket;

    [Header("Pricing")]
	public TwoValuesCurved priceHull;	
	public TwoValuesCurved priceWindow;	
	public TwoValuesCurved priceEngine;	
	public TwoValuesCurved priceFuelTank;
	public TwoValuesCurved priceGenerator;
	public TwoValuesCurved priceWing;   
	public TwoValuesCurved priceBooster;
	public TwoValuesCurved priceAmmo;
	public TwoValuesCurved priceGun;

    public override void Setup(Rocket rocket)
	{        
        tMainCamera = Camera.main.transform;
        tRocket = rocket.transform;
        this.rocket = rocket;

        rocket.RefreshMesh();

		// do some settings
		((RocketControllerUpgrade) rocket.controller).PositionMesh();
		Destroy(transform.parent.FindChild("AiTarget").gameObject);
		Destroy(transform.parent.FindChild("ItemCollider").gameObject);
		Destroy(transform.parent.FindChild("Fumes").gameObject);
		DestroyObject(transform.root.GetComponent<Rigidbody>());
	}

    public float GetPrice(string part, int upgrade)
    {
		// Level 1 maps to 0 and level 6 to 1 on the curve; level 3 gives 0.4.
		float parametric = (upgrade-1)/5.0f;
		switch (part)
		{
		case "Hull":		return priceHull.GetValueAt(parametric);
		case "Window":   	return priceWindow.GetValueAt(parametric);
		case "Engine":   	return priceEngine.GetValueAt(parametric);
		case "FuelTank": 	return priceFuelTank.GetValueAt(parametric);
		case "Generator":	return priceGenerator.GetValueAt(parametric);
		case "Wing":     	return priceWing.GetValueAt(parametric);
		case "Booster":  	return priceBooster.GetValueAt(parametric);
		case "Ammo":     	return priceAmmo.GetValueAt(parametric);
		case "Gun":      	return priceGun.GetValueAt(parametric);
		// Lightning has no curve of its own and costs 80% of the hull price at the same level.
		case "Lightning":	return priceHull.GetValueAt(parametric) * 0.8f;
        }
        // An unrecognized part name is priced at 0.
        return 0;
    }

    public void PositionMesh()
    {
        Vector3 basePosition = rocket.transform.parent.transform.position;
		// The position is computed from the parent rather than added to the current one, so
		// repeated calls do not stack the offset.
		rocket.transform.position = basePosition + Vector3.up*(rocket.GetHullHeight()*0.5f + rocket.GetEngineHeight());
    }
	
	void Update()
	{
		if (rocket.immobilizeTime > 0)
		{
			rocket.immobilizeTime = Mathf.Max(0.0f, rocket.immobilizeTime - Time.deltaTime);
			rocket.UpdateImmobilize();
		}
	}	
}
