/*
 * Fills the upgrade panel's texts and sliders from the saved upgrade state and the player rocket.
 * Awake looks up the child widgets once, while Refresh reads the state anew on each call, so the
 * HUD calls it after every selection or spend. The lightning row is filled on every call. The part
 * rows are hidden and the texts emptied when no part is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

public class HudRocketUpgradeButtonsUpgr : MonoBehaviour
{
	private Global global;
	
	private Text level;
	private Text price;
	private Text stat;
	private GameObject partUpgrade;
	private GameObject binding;
	private Slider partProgress;
	private Slider bindingProgress;
	private Text bindingLevel;
	private Slider lightningProgress;
	private Text lightningLevel;
	
	void Awake()
	{
		global = GameObject.Find("/Global").GetComponent<Global>();
		
		level = transform.FindChild("Level").GetComponent<Text>();
		price = transform.FindChild("Price").GetComponent<Text>();
		stat = transform.FindChild("Stat").GetComponent<Text>();
		partUpgrade = transform.FindChild("PartUpgrade").gameObject;
		binding = transform.FindChild("Binding").gameObject;
		partProgress = transform.FindChild("PartUpgrade/Progress").GetComponent<Slider>();
		bindingProgress = transform.FindChild("Binding/Progress").GetComponent<Slider>();
		bindingLevel = transform.FindChild("Binding/Level").GetComponent<Text>();
		lightningProgress = transform.FindChild("Lightning/Progress").GetComponent<Slider>();
		lightningLevel = transform.FindChild("Lightning/Level").GetComponent<Text>();
	}
	
	public void Refresh()
	{
		UserData.RocketUpgrades upgrades = global.UserData.RocketUpgrade;
		// The rocket and its controller are looked up anew on each call; the cast needs the
		// player's controller to be a RocketControllerUpgrade.
		Rocket rocket = GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>();
		RocketControllerUpgrade controller = (RocketControllerUpgrade) rocket.controller;
		string part = PartUpgrade.CurrentSelection;
		
		lightningProgress.value = upgrades.OtherPercent["Lightning"];
		lightningLevel.text = string.Format("Level {0}", upgrades.OtherLevel["Lightning"]);
		
		partUpgrade.SetActive(part != null);
		binding.SetActive(part != null);
		if(part == null)
		{
			level.text = string.Empty;
			price.text = string.Empty;
			stat.text = string.Empty;
			return;
		}
		
		int lvl = upgrades.PartLevel[part];
		// At the top level next equals lvl, so the price shows MAX and StatLine prints only the
		// current value.
		bool top = lvl >= Rocket.UpgradesCount;
		int next = top ? lvl : lvl + 1;
		
		level.text = string.Format("Level {0}", lvl);
		// The price is the cost of leaving the current level, formatted with no decimals, so 149.6
		// shows as 150.
		price.text = top ? "MAX" : string.Format("{0:0}", controller.GetPrice(part, lvl));
		partProgress.value = upgrades.PartPercent[part];
		bindingProgress.value = upgrades.BindingPercent[part];
		bindingLevel.text = string.Format("Level {0}", upgrades.BindingLevel[part]);
		
		// A part name not listed here leaves the stat text as the last part set it.
		switch(part)
		{
		case "Hull":
			stat.text = StatLine("Strength", rocket.GetHullStrengthAt(lvl), rocket.GetHullStrengthAt(next), top);
			break;
		case "Window":
			stat.text = StatLine("View", rocket.GetMaxViewingDistanceAt(lvl), rocket.GetMaxViewingDistanceAt(next), top);
			break;
		case "Engine":
			stat.text = StatLine("Power", rocket.GetEnginePowerAt(lvl), rocket.GetEnginePowerAt(next), top) + "\n" + StatLine("Fuel use", rocket.GetEngineFuelUsageAt(lvl), rocket.GetEngineFuelUsageAt(next), top);
			break;
		case "FuelTank":
			stat.text = StatLine("Fuel", rocket.GetFuelTankSizeAt(lvl), rocket.GetFuelTankSizeAt(next), top);
			break;
		case "Generator":
			stat.text = StatLine("Nitro", rocket.GetNitroTankSizeAt(lvl), rocket.GetNitroTankSizeAt(next), top);
			break;
		case "Wing":
			stat.text = StatLine("Steering", rocket.GetSteeringAt(lvl), rocket.GetSteeringAt(next), top);
			break;
		case "Booster":
			stat.text = StatLine("Boost", rocket.GetBoosterPowerAt(lvl), rocket.GetBoosterPowerAt(next), top);
			break;
		case "Ammo":
			stat.text = StatLine("Ammo", rocket.GetAmmoClipSizeAt(lvl), rocket.GetAmmoClipSizeAt(next), top);
			break;
		case "Gun":
			stat.text = StatLine("Power", rocket.GetGunPowerAt(lvl), rocket.GetGunPowerAt(next), top) + "\n" + StatLine("Reload", rocket.GetGunSpeedAt(lvl), rocket.GetGunSpeedAt(next), top);
			break;
		}
	}
	
	private static string StatLine(string name, float now, float next, bool top)
	{
		// For example, Strength at 10 and 12.5 below the top gives "Strength 10 > 12.5"; trailing
		// zeros are dropped and at most two decimals are shown.
		return top ? string.Format("{0} {1:0.##}", name, now) : string.Format("{0} {1:0.##} > {2:0.##}", name, now, next);
	}
}
