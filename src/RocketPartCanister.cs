/*
 * Keeps a part's current amount in canister.first and its capacity in canister.second; Fill and
 * Burn keep the amount between 0 and capacity.
 */
using UnityEngine;

public class RocketPartCanister : RocketPartBase
{
	public TwoValues canister;
	
	public void Reset(float amount)
	{
		canister = new TwoValues(amount, amount);	
	}

	public float GetCurrentAmount() { return canister.first; }

	public float GetMaxAmount() { return canister.second; }
	
	public float GetPercentage()
	{
		return canister.first / canister.second * 100f;
	}

    public float Fill(float amount)
	{
        // Returns the overflow: filling 5 into 7 of 10 leaves 10 and returns 2.
        float gap = Mathf.Max(0, amount - (canister.second - canister.first));
        canister.first = Mathf.Min(canister.first + amount, canister.second);
		return gap;
	}
	
	public void Burn(float amount)
	{
		canister.first = Mathf.Max(0, canister.first - amount);
	}
	
	public bool IsEmpty()
	{
		return canister.first == 0;
	}
}
