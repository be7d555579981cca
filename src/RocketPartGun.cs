/*
 * Drives the rocket's gun. Start caches the barrel's marker positions, picks the bullet prefab for
 * the current gun upgrade and fills a Pool with bullets and shells. Shoot fires one round and
 * starts the recoil, and Update then moves the barrel back and forward through State; only Ready
 * lets Shoot fire again. A shot spends ammo only when the Ammo canister is still attached and not
 * empty; otherwise it plays a click but still recoils. Update's raycast also marks the first
 * target in line for the aim cross.
 */
using UnityEngine;

public class RocketPartGun : RocketPartBase
{
	/// <summary>
	/// Sets the pool sizes: 20 bullets, and twice as many shells because each shell lives twice as
	/// long.
	/// </summary>
	static int BulletsCount = 20;
	enum State
	{
		Ready,
		Backward,
		Forward,
	}

	State state = State.Ready;
	public Pool pool;
	public int backwardSpeed = 20;
	public int forwardSpeed = 15;

	Vector3 vBarrelReady;
	Vector3 vBarrelBacked;
	float barrelMove;
	Transform tBarrel;
	Transform tBarrelBacked;
	Transform tSpawnPoint;
	Transform tBlast;
	Transform tAimCross;
	Transform tLight;
	RocketPartCanister ammo;
	Rocket rocket;
	float bulletMass;
	Global global;

	void Start ()
	{
		global = GameObject.Find ("Global").GetComponent<Global> ();
		tBarrel = transform.Find ("Barrel").transform;
		tBarrelBacked = transform.Find ("BarrelBacked").transform;
		tSpawnPoint = transform.FindChild ("Barrel/SpawnPoint").transform;
		tBlast = transform.FindChild ("Barrel/Blast").transform;
		tAimCross = gRocket.transform.Find ("AimCross").transform;
		tLight = gRocket.transform.FindChild ("Lights/Gun").transform;
		vBarrelReady = tBarrel.localPosition;
		vBarrelBacked = tBarrelBacked.localPosition;
		// The BarrelBacked child only marks where the recoil ends, so it is destroyed once its
		// local position has been copied.
		Destroy (transform.FindChild ("BarrelBacked").gameObject);
		
		
		if (gRocket.transform.Find ("Meshes/Ammo") != null) {
			ammo = gRocket.transform.Find ("Meshes/Ammo").GetComponent<RocketPartCanister> ();
		}
		
		rocket = gRocket.transform.GetComponent<Rocket> ();
		// The prefab folder is the gun upgrade level padded to three digits; for example,
		// upgradeGun 2 gives Prefabs/002/Bullet.
		GameObject bullet = gRocket.transform.Find (string.Format (
			"Prefabs/{0:000}/Bullet", rocket.GetComponentInChildren<RocketController> ().upgradeGun)).gameObject;
		bulletMass = bullet.GetComponent<Rigidbody> ().mass;
		if (bullet.GetComponent<GunBullet> () == null) {
			bullet.AddComponent<GunBullet> ();
		}
		GameObject gunShell = Resources.Load<GameObject> ("Prefabs/GunShell");

		pool = gameObject.AddComponent<Pool> ();
		pool.entries = new Pool.Entry[2] { 
			new Pool.Entry (bullet, BulletsCount), 
			new Pool.Entry (gunShell, BulletsCount * 2) 
		};

		tBlast.gameObject.SetActive (false);
		tBlast.gameObject.layer = LayerMask.NameToLayer ("TransparentFX");
		tBarrel.gameObject.layer = LayerMask.NameToLayer ("Rocket");
	}

	public bool Shoot ()
	{

		// Only Ready accepts a shot, so shots can come no faster than one full recoil cycle.
		if (state != State.Ready) {
			return false;
		}

		// Recoil starts even when the canister is empty or detached, so a dry shot still animates
		// and returns true.
		state = State.Backward;

		if (ammo != null && ammo.transform.parent != null && !ammo.IsEmpty ()) {
			tBlast.gameObject.SetActive (true);

			float despawnTime = 0.75f;
			GameObject bullet = pool.Fetch ("Bullet", despawnTime);
			bullet.transform.parent = null;
			bullet.transform.position = tSpawnPoint.position;
			bullet.transform.rotation = tSpawnPoint.rotation;
			// Bullet speed is the rocket's current speed along its up axis plus a muzzle push of
			// mass × 1000 along the spawn point's up axis; a mass of 0.02 adds 20.
			bullet.GetComponent<Rigidbody> ().velocity = gRocket.transform.up * gRocket.GetComponent<Rigidbody> ().velocity.magnitude + bullet.transform.up * bulletMass * 1000;

			tLight.gameObject.SetActive (true);			

			// shells
			GameObject gunShell = pool.Fetch ("GunShell", despawnTime * 2);
			gunShell.transform.parent = null;
			gunShell.transform.position = transform.position;
			float r = Random.Range (0f, 1f);
			// Shells fly out to the gun's left with the same random offset on all three axes,
			// times 20.
			gunShell.GetComponent<Rigidbody> ().velocity = (-transform.right + new Vector3 (r, r, r)) * 20;
			
			ammo.Burn (1f);

			global.AudioMgr.PlaySound ("Laser001");
		} else {
			global.AudioMgr.PlaySound ("Click");
		}

		return true;
	}

	void Update ()
	{

		// pause ignore
		if (Time.deltaTime == 0) {
			return;
		}

		RaycastHit hit;
		Vector3 spawnPointPosition = tSpawnPoint.position;
		Vector3 spawnPointUp = tSpawnPoint.up;
		int layerMask = 1 << LayerMask.NameToLayer ("Targetable");

		// The aim cross is set only while rocket.targetAimed is false, so only the first
		// Targetable hit along the barrel is marked until the flag is cleared.
		if (!rocket.isDead && !rocket.targetAimed && 
		    Physics.Raycast (spawnPointPosition, spawnPointUp, out hit, Mathf.Infinity, layerMask)) {
			rocket.targetAimed = true;
			tAimCross.gameObject.SetActive (true);
			tAimCross.gameObject.GetComponent<AimCrossController> ().Set (hit.point);
		}

		if (state == State.Backward) {
			// barrelMove runs from 0 to 1 going back and from 1 to 0 going forward; with
			// backwardSpeed 20 the kick takes 0.05 s, and forwardSpeed 15 brings the barrel back
			// in about 0.067 s.
			barrelMove = Mathf.Min (barrelMove + Time.deltaTime * backwardSpeed, 1);
			tBarrel.localPosition = Vector3.Lerp (vBarrelReady, vBarrelBacked, barrelMove);
			// The exact comparison works because Min clamps the value to exactly 1; the muzzle
			// flash and the light switch off at full recoil.
			if (barrelMove == 1) {
				state = State.Forward;
				tLight.gameObject.SetActive (false);
				tBlast.gameObject.SetActive (false);
			}
		} else if (state == State.Forward) {
			barrelMove = Mathf.Max (0, barrelMove - Time.deltaTime * forwardSpeed);
			tBarrel.localPosition = Vector3.Lerp (vBarrelReady, vBarrelBacked, barrelMove);
			if (barrelMove == 0) {
				state = State.Ready;
			}
		}
	}

	public bool IsShooting ()
	{
		// True only during the backward phase of a shot that actually spent ammo.
		return state == State.Backward && ammo != null && ammo.transform.parent != null && !ammo.IsEmpty ();
	}
}
