/*
 * Spends the player's coins on rocket upgrades while an upgrade button is held. Each hold call
 * moves a percentage toward the next level and charges the matching share of the level price. At
 * 100 the level goes up and the percent starts again from 0. The upgrade light stays on while
 * spending goes on and turns off when it stops; on release the upgrade progress and the coins are
 * saved. Init must run first, because every other method uses the references it finds.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
using Text = UnityEngine.UI.Text;

public class HudRocketUpgrade : HudBase
{
	private const float PercentPerSecond = 50.0f;
	
	private Global global;
	private Rocket rocket;
	private RocketControllerUpgrade controller;
	private PlatformBase platformBase;
	private UpgradeLight upgradeLight;
	private CameraUpgradeRocket cameraUpgrade;
	private HudRocketUpgradeButtonsUpgr buttons;
	private bool upgrading;
	
	public void Init()
	{
		global = GameObject.Find("/Global").GetComponent<Global>();
		rocket = GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>();
		controller = (RocketControllerUpgrade) rocket.controller;
		platformBase = GameObject.Find("PlatformBase").GetComponent<PlatformBase>();
		upgradeLight = GameObject.Find("UpgradeLight").GetComponent<UpgradeLight>();
		cameraUpgrade = Camera.main.GetComponent<CameraUpgradeRocket>();
		buttons = transform.FindChild("Main/Bottom").GetComponent<HudRocketUpgradeButtonsUpgr>();
		
		RefreshCoins();
		RefreshCompletion();
		buttons.Refresh();
	}
	
	public void RefreshCoins()
	{
		// The cast drops the fraction, so 9.7 coins show as 9.
		transform.FindChild("Main/Coins").GetComponent<Text>().text = string.Format("{0}", (int) global.UserData.Coins);
	}
	
	private void RefreshCompletion()
	{
		transform.FindChild("Main/Completion").GetComponent<Text>().text = string.Format("{0}%", rocket.controller.GetCompletionPercentage());
	}
	
	public void PartSelected(string part)
	{
		platformBase.Selection = rocket.tMeshes.transform.FindChild(part).GetComponent<PartUpgrade>();
		buttons.Refresh();
	}
	
	private UserData.RocketUpgrades Upgrades
	{
		get
		{
			return global.UserData.RocketUpgrade;
		}
	}
	
	// Puts coins into percents[part] at the price of 100 % at this level; false when nothing can be spent
	private bool Spend(string part, int level, Dictionary<string, float> percents, out bool completed)
	{
		completed = false;
		float price = controller.GetPrice(part, level);
		// Spending stops, and the light goes out, while the camera blocks the UI, at the top
		// level, for a level with no price or with under 0.01 coins left.
		if(cameraUpgrade.IsUiBlocked || level >= Rocket.UpgradesCount || price <= 0.0f || global.UserData.Coins < 0.01f)
		{
			StopUpgrade();
			return false;
		}
		
		// Each call spends one frame's worth at 50 % per second, capped by the rest of the way to
		// 100 and by what the coins can pay for. For example, 0.02 s gives a step of 1, and at
		// 99.5 % that is cut to 0.5. With a price of 200 and 10 coins the coin cap is 5, so 0.5 is
		// spent, costs 1 coin, completes the level and resets the percent to 0.
		float step = Mathf.Min(PercentPerSecond * Time.deltaTime, 100.0f - percents[part]);
		step = Mathf.Min(step, global.UserData.Coins * 100.0f / price);
		completed = step >= 100.0f - percents[part];
		global.UserData.Coins = Mathf.Max(0.0f, global.UserData.Coins - price * step / 100.0f);
		percents[part] = completed ? 0.0f : percents[part] + step;
		
		if(!upgrading)
		{
			upgrading = true;
			upgradeLight.TurnOn();
		}
		RefreshCoins();
		return true;
	}
	
	private void StopUpgrade()
	{
		if(upgrading)
		{
			upgrading = false;
			upgradeLight.TurnOff();
		}
	}
	
	public void OnHoldPartUpgrade()
	{
		string part = PartUpgrade.CurrentSelection;
		bool completed;
		if(part == null || !Spend(part, Upgrades.PartLevel[part], Upgrades.PartPercent, out completed))
		{
			return;
		}
		
		if(completed && Upgrades.UpgradePart(part))
		{
			controller.Prepare();
			rocket.RefreshMesh();
			controller.PositionMesh();
			RefreshCompletion();
		}
		else
		{
			PartUpgrade.RefreshPercentages();
		}
		buttons.Refresh();
	}
	
	public void OnHoldMountingStrength()
	{
		string part = PartUpgrade.CurrentSelection;
		bool completed;
		if(part != null && Spend(part, Upgrades.BindingLevel[part], Upgrades.BindingPercent, out completed))
		{
			if(completed)
			{
				Upgrades.UpgradeBinding(part);
			}
			buttons.Refresh();
		}
	}
	
	public void OnHoldLightning()
	{
		bool completed;
		if(Spend("Lightning", Upgrades.OtherLevel["Lightning"], Upgrades.OtherPercent, out completed))
		{
			if(completed)
			{
				Upgrades.UpgradeOther("Lightning");
			}
			buttons.Refresh();
		}
	}
	
	public void OnReleaseUpgrade()
	{
		StopUpgrade();
		Upgrades.Save(false);
		global.UserData.SaveCoins(true);
	}
	
	public void OnClickLaunch()
	{
		global.LoadLevel("Loading");
	}
	
	public void OnClickBack()
	{
		global.LoadLevel("MainMenu");
	}
	
	public void OnClickBuy(string sku)
	{
		if(global.InAppBilling.IsSupported)
		{
			OpenIAB.purchaseProduct(sku);
		}
	}
}
