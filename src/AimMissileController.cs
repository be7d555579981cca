using UnityEngine;

// Lock-on mark of an enemy (its AimMissile child): shown while any homing missile aims at it
public class AimMissileController : MonoBehaviour
{
	private int aimCount;

	void Awake()
	{
		GetComponent<Renderer>().enabled = false;
	}

	public void SetAimed(bool aimed)
	{
		aimCount = Mathf.Max(0, aimCount + (aimed ? 1 : -1));
		GetComponent<Renderer>().enabled = aimCount > 0;
	}
}
