/*
 * Holds a rocket's upgrade level for each part, either as set in the inspector or, when
 * fetchFromUserData is set, copied from the saved user data by Prepare, and exposes them read-only
 * together with the latest steering input. Subclasses implement Setup to build and place the
 * rocket for their scene. Prepare must run before the levels are read if saved values are wanted.
 * GetCompletionPercentage turns the nine part levels into a progress figure.
 */
using UnityEngine;

public abstract class RocketController : MonoBehaviour
{
	/// <summary>
	/// Number of parts summed in GetCompletionPercentage; Lightning is not among them.
	/// </summary>
	private const int PartsCount = 9;

    protected float inputHorizontal;				
    protected float inputVertical;

    public bool fetchFromUserData;
    [Range(1, Rocket.UpgradesCount)] public int hull = 1;
    [Range(1, Rocket.UpgradesCount)] public int window = 1;
    [Range(1, Rocket.UpgradesCount)] public int engine = 1;
    [Range(1, Rocket.UpgradesCount)] public int fuelTank = 1;
    [Range(1, Rocket.UpgradesCount)] public int generator = 1;
    [Range(1, Rocket.UpgradesCount)] public int wing = 1;
    [Range(1, Rocket.UpgradesCount)] public int booster = 1;
    [Range(1, Rocket.UpgradesCount)] public int ammo = 1;
    [Range(1, Rocket.UpgradesCount)] public int gun = 1;
    [Range(1, Rocket.UpgradesCount)] public int lightning = 1;

    public int upgradeHull     { get { return hull;     } }
    public int upgradeWindow   { get { return window;   } }
    public int upgradeEngine   { get { return engine;   } }
    public int upgradeFuelTank { get { return fuelTank; } }
    public int upgradeGenerator{ get { return generator;} }
    public int upgradeWing     { get { return wing;     } }
    public int upgradeBooster  { get { return booster;  } }
    public int upgradeAmmo     { get { return ammo;     } }
    public int upgradeGun      { get { return gun;      } }
    public int upgradeLightning{ get { return lightning; } }

	public void Prepare()
	{
        if (!fetchFromUserData)
            return;

	    // Needs a GameObject named "Global" carrying a Global component, and a dictionary lookup
	    // throws if a key is missing; Lightning is read from OtherLevel rather than PartLevel.
	    UserData userData = GameObject.Find("Global").GetComponent<Global>().UserData;
		hull = userData.RocketUpgrade.PartLevel["Hull"];
		window = userData.RocketUpgrade.PartLevel["Window"];
		engine = userData.RocketUpgrade.PartLevel["Engine"];
		fuelTank = userData.RocketUpgrade.PartLevel["FuelTank"];
		generator = userData.RocketUpgrade.PartLevel["Generator"];
		wing = userData.RocketUpgrade.PartLevel["Wing"];
		booster = userData.RocketUpgrade.PartLevel["Booster"];
		ammo = userData.RocketUpgrade.PartLevel["Ammo"];
		gun = userData.RocketUpgrade.PartLevel["Gun"];
        lightning = userData.RocketUpgrade.OtherLevel["Lightning"];
	}

    public int GetCompletionPercentage()
    {        
		// Subtracting PartsCount removes each part's base level of 1, so a rocket with every part
		// at level 1 scores 0; a total of 54 levels above base gives 54/6 = 9, then 9/9 = 1, which
		// is 100.
		float levelSum = (upgradeHull + upgradeWindow + upgradeEngine + upgradeFuelTank + upgradeGenerator + 
		                  upgradeWing + upgradeBooster + upgradeAmmo + upgradeGun - PartsCount)/6.0f;
		
		float percentage = levelSum / PartsCount;
		// The cast truncates: 5 levels above base gives 5/6/9*100 = 9.26, returned as 9.
		return (int) (percentage * 100);        
    }

	public abstract void Setup(Rocket rocket);

    public float InputHorizontal { get { return inputHorizontal; } }
    public float InputVertical { get { return inputVertical; } }
}
