/*
 * Drives a set of gun objects from one entity: Awake attaches a Gun component to each and copies
 * the shared settings into it, and Update fires them one at a time with a cooldown. Shots rotate
 * round-robin through the guns via activeGun. Each shot can latch a target from the targeting
 * component, after which firing depends on the angle to that target. DeactivateEntity clears the
 * target, so the next activation starts untargeted.
 */
using UnityEngine;

public class EntityGunned : MonoBehaviour
{
	public GunTargetingBase targeting;
	public GameObject bulletPrefab;
	public GameObject shellPrefab;
	public GameObject[] guns;
	public float delayBetweenShots = 0.5f;
	public int bulletsInPoolPerGun = 10;
	public float shootingForce = 1000;
	public int shootingRange = 100;
	public int targetInAngle = 15;
	public float barrelBackwardSpeed = 0.1f;
	public float barrelForwardSpeed = 0.3f;
	public float bulletLifetime = 1;
	public string sound;

	private float delay = 0f;
	private int activeGun = 0;
    private Transform target = null;

	void Awake ()
	{
		// Colliders of the whole entity hierarchy are handed to every gun through IgnoreColliders.
		Collider[] colliders = transform.GetComponentsInChildren<Collider>();
		for (int i = 0; i < guns.Length; ++i)
		{
			Gun gun = guns[i].AddComponent<Gun>();
			gun.targeting = targeting;
			gun.bulletPrefab = bulletPrefab;
			gun.shellPrefab = shellPrefab;
			gun.bulletLifetime = bulletLifetime;
			gun.shootingForce = shootingForce;
			gun.shootingRange = shootingRange;
			gun.backwardSpeed = barrelBackwardSpeed;
			gun.forwardSpeed = barrelForwardSpeed;
			gun.IgnoreColliders(colliders);
			gun.sound = sound;
			gun.bulletsPoolCount = bulletsInPoolPerGun;
		}
	}

	void Update ()
	{
		// delay is the time left before another shot; PerformShoot resets it to delayBetweenShots.
		delay -= Time.deltaTime;
		if (delay > 0)
			return;
		if (target != null)
		{
			bool shoot = false;
			foreach (GameObject gunGO in guns)
			{
				Gun gun = gunGO.GetComponent<Gun>();
				// One gun within targetInAngle degrees is enough to fire, but the shot still comes
				// from activeGun.
				if (gun.targeting.GetAngleToTarget(target) < targetInAngle)
				{
					shoot = true;
					break;
				}
			}
			if (shoot)
				PerformShoot();
		}
		else
		{
			for (int i = 0; i < guns.Length; ++i)
			{
				Gun gun = guns[i].GetComponent<Gun>();
				if (gun.targeting.Aimed())
				{
					activeGun = i;
					PerformShoot();
					break;
				}
			}
		}
	}

	private void PerformShoot()
	{
        Gun gun = guns[activeGun].GetComponent<Gun>();
        gun.Shoot(target);
		delay = delayBetweenShots;
        if (gun.targeting.GetTarget() != null)
			target = gun.targeting.GetTarget();
        // Example with three guns: activeGun goes 0, 1, 2, then wraps back to 0.
        if (++activeGun == guns.Length)
			activeGun = 0;
	}

	void DeactivateEntity(BuildScene.Entity entity)
	{
		target = null;
		targeting.SetTarget(null);
	}
}
