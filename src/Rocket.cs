/*
 * Builds a rocket from the upgrade levels held by a RocketController, cloning part meshes out of
 * the "Models/Rocket" resource, and runs its flight: thrust, steering, collisions, damage,
 * shooting, HUD values and destruction. Init must run first to fetch Global, the controller and
 * the HUD; CreateMesh or RefreshMesh then fills the part lists through CreatePart, PropagatePart
 * and InstantiatePart, and later methods index those lists. Every stat is a TwoValuesCurved scope
 * sampled at an upgrade level mapped to 0..1 by GetRescaledUpgradeFactor. Lost parts come back
 * through PartDetached, which shrinks the lists and switches HUD indicators and pop-up sequences.
 * FixedUpdateRef is not a Unity message name, so something else must call it each physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rocket : MonoBehaviour {

	/// <summary>
	/// Upgrade levels run from 1 to UpgradesCount. This count sets the divisor of
	/// GetRescaledUpgradeFactor and of the binding-level durability lerp.
	/// </summary>
	public const int UpgradesCount = 7;

	/// <summary>
	/// Each scope is read with GetValueAt at the rescaled upgrade factor of the matching controller
	/// level, both at runtime and in the Get...At preview methods.
	/// </summary>
	public TwoValuesCurved hullStrengthScope;
	public TwoValuesCurved viewScope;
	public TwoValuesCurved burnScope;
	public TwoValuesCurved speedScope;
	public TwoValuesCurved fuelTankScope;
	public TwoValuesCurved generatorScope;
	public TwoValuesCurved steerScope;
	public TwoValuesCurved ammoAmountScope;
	public TwoValuesCurved gunPowerScope;
	public TwoValuesCurved shootDelayScope;
	public TwoValuesCurved boosterSpeedScope;
	public TwoValuesCurved lightningScope;

	/// <summary>
	/// Kept in 0..100 by IncreaseHealth and DecreaseHealth. Reaching 0 while alive calls Explode.
	/// </summary>
	public float health = 100.0f;

	// components
	private GameObject heat;
	private GameObject hull;
	/// <summary>
	/// A list stays null when CreatePart finds no model for that part at the given upgrade level.
	/// PartDetached removes entries as parts break off.
	/// </summary>
	private List<GameObject> window;
	private List<GameObject> engine;
	private List<GameObject> gun;
	public List<GameObject> ammo;
	private List<GameObject> wing;
	public List<GameObject> generator;
	public List<GameObject> fuelTank;
	private List<GameObject> booster;

	// others
	public RocketController controller;
	private Transform engineParticles;
	public float speed;
	public GameObject tMeshes;
	public bool isDead = false;

	// weapons
	private int currentGunToShoot = 0;
	/// <summary>
	/// Seconds left before the next shot. Update counts it down and clamps it at 0, and Shoot fires
	/// only when it is exactly 0.
	/// </summary>
	private float shootDelay = 0.0f;

	// missile lock
	public bool targetAimed = false;

	// UiUpdate
	private Transform tGunLight;

	// audio

	private Global global;

	/// <summary>
	/// While nonzero, FixedUpdateRef skips both thrust and steering, and UpdateImmobilize keeps the
	/// lightning effect shown.
	/// </summary>
	public float immobilizeTime = 0.0f;

	// Animation
	public bool liftOff = false;
	public bool autoDestruct = false;

	/// <summary>
	/// first is the number of wings left and second the number built. Their ratio scales GetSteer.
	/// </summary>
	private TwoValues wingsCount = new TwoValues();

	/// <summary>
	/// Launch height converted with the same formula as LateUpdate, so the HUD distance starts at
	/// 0.
	/// </summary>
	private int initialDistanceInMiles = 0;

	private HudCanvas hud;

	private GameObject immobilized;

	void Awake() {
		// Runs before Init. The Immobilized child is optional, and immobilized stays null without
		// it.
		engineParticles = transform.FindChild("Fumes");
		tGunLight = transform.FindChild("Lights/Gun");
		immobilized = transform.FindChild("Immobilized") != null ? transform.FindChild("Immobilized").gameObject : null;
	}

	public void Init() {
		// fetch components
		global = GameObject.Find("Global").GetComponent<Global>();
		// The controller is moved and rotated onto the rocket and parented to it, then prepared
		// and bound to this rocket in that order.
		controller = GameObject.FindGameObjectWithTag("RocketController").GetComponent<RocketController>();
		controller.name = "Controller";
		controller.transform.position = transform.position;
		controller.transform.rotation = transform.rotation;
		controller.transform.parent = transform;

		controller.Prepare();
		controller.Setup(this);

		// The HUD is optional. Methods that update the HUD return early when it is missing.
		hud = GameObject.Find("/HudCanvas") != null ? GameObject.Find("/HudCanvas").GetComponent<HudCanvas>() : null;
		if(hud != null) {
			// Reads the part lists as they are when Init runs. A null or empty list hides the
			// matching indicator.
			hud.AmmoVisible = ammo != null && ammo.Count != 0;
			hud.NitroVisible = generator != null && generator.Count != 0;
		}

		// The height as a fraction of BuildScene.WorldHeight, scaled by 238855 and truncated. For
		// example, half the world height gives 119427.
		initialDistanceInMiles = (int)((transform.position.y / BuildScene.WorldHeight) * 238855);
		UpgradeAmmoUi();

		if(immobilized != null) {
			// Grows the lightning effect with the hull level: level 1 keeps the scale, level 4
			// multiplies it by 1.2 and level 7 by 1.4.
			immobilized.transform.localScale *= Mathf.Lerp(1.0f, 1.4f, (controller.upgradeHull - 1.0f) / (UpgradesCount - 1.0f));
		}
	}

	private void Update () {
		shootDelay = Mathf.Max(0.0f, shootDelay - Time.deltaTime);
	}

	public float speedRatio() {
		// GetMaxSpeed includes the strength of enabled boosters, so the ratio drops when they
		// switch on.
		return speed / GetMaxSpeed();
	}


	/// <summary>
	/// Collision handling is skipped entirely while the HUD is paused.
	/// </summary>
	private void OnCollisionEnter(Collision collision) {
		if(hud.Paused) {
			return;
		}

		ContactPoint contact = collision.contacts[0];
		if(health > 0.0f) {
			// The struck part takes 1.95 times the impact speed as its own damage. This is
			// separate from the rocket's health.
			RocketPartBase r = contact.thisCollider.GetComponent<RocketPartBase>();
			if(r != null) {
				r.Damage(collision.relativeVelocity.magnitude * 1.95f);
			}
			// Health loss is relative speed times diminish times hull strength. For example, a 10
			// m/s bullet hit with a hull strength of 1 removes 2 health.
			float diminish = 0.5f; // buildings and other stuff
			if(collision.collider.CompareTag("Bullet")) 
				diminish = 0.2f;
			if(collision.collider.CompareTag("Missile")) 
				diminish = 1.0f;
			DecreaseHealth(collision.relativeVelocity.magnitude * diminish * GetHullStrength());
		}
		// Touching the ground takes away 100, the full health range, so a live rocket always
		// explodes.
		if(collision.collider.name == "Ground001") {
			DecreaseHealth(100.0f);
		} else if (collision.collider.CompareTag("Missile")) {
			// The explosion effect comes from the pooled objects and plays at the first contact
			// point.
			GameObject explosion = GameObject.FindGameObjectWithTag("Pool").GetComponent<Pool>().Fetch("Explosion");
			ParticleSystem ps = explosion.GetComponent<ParticleSystem>();
			explosion.transform.parent = null; // Unparent in order not to be deleted together with the parent
			explosion.transform.position = collision.contacts[0].point;
			ps.Play();
		}
		if(!isDead)
			global.AudioMgr.PlaySound("Clang");
		// Each hit keeps 70% of the current speed.
		speed *= 0.7f;
		// Adds a mass-weighted share of the impact: other mass / (own mass + other mass) times the
		// relative velocity. With equal masses, half the relative velocity is added.
		if(collision.rigidbody != null)
			GetComponent<Rigidbody>().velocity += collision.rigidbody.mass * collision.relativeVelocity / (GetComponent<Rigidbody>().mass + collision.rigidbody.mass);
	}

	/// <summary>
	/// World-space renderer height. GetEngineHeight reads only the first engine, so it needs at
	/// least one.
	/// </summary>
	public float GetHullHeight() {
		return hull.GetComponent<Renderer>().bounds.size.y;
	}

	public float GetEngineHeight() {
		return engine[0].GetComponent<Renderer>().bounds.size.y;
	}

	/// <summary>
	/// Rebuilds the mesh container with PartUpgrade on every part and no flight setup. It also
	/// removes the Rigidbody and the first child of each booster and gun.
	/// </summary>
	public void RefreshMesh() {
		if(tMeshes != null) {
			// The previous container is destroyed so the parts are not duplicated.
			Object.Destroy(tMeshes.gameObject);
		}

		tMeshes = new GameObject("Meshes");
		tMeshes.transform.position = transform.position;
		tMeshes.transform.rotation = transform.rotation;
		tMeshes.transform.parent = transform;

		// The hull must exist before any grouped part, because PropagatePart reads hull.transform.
		hull = CreatePart("Hull", controller.upgradeHull, typeof(PartUpgrade))[0];
		window = CreatePart("Window", controller.upgradeWindow, typeof(PartUpgrade));
		wing = CreatePart("Wing", controller.upgradeWing, typeof(PartUpgrade));
		generator = CreatePart("Generator", controller.upgradeGenerator, typeof(PartUpgrade));
		fuelTank = CreatePart("FuelTank", controller.upgradeFuelTank, typeof(PartUpgrade));
		engine = CreatePart("Engine", controller.upgradeEngine, typeof(PartUpgrade));
		booster = CreatePart("Booster", controller.upgradeBooster, typeof(PartUpgrade));
		ammo = CreatePart("Ammo", controller.upgradeAmmo, typeof(PartUpgrade));
		gun = CreatePart("Gun", controller.upgradeGun, typeof(PartUpgrade));
		Object.Destroy(GetComponent<Rigidbody>());

		if(booster != null)
			for(int i = 0; i < booster.Count; i++)
				Object.DestroyObject(booster[i].transform.GetChild(0).gameObject);
		if(gun != null)
			for(int i = 0; i < gun.Count; i++)
				Object.DestroyObject(gun[i].transform.GetChild(0).gameObject);
	}

	/// <summary>
	/// Builds the flying rocket. Unlike RefreshMesh, it does not destroy an existing container. The
	/// hull is created before grouped parts, which need it.
	/// </summary>
	public void CreateMesh() {
		tMeshes = new GameObject("Meshes");
		tMeshes.transform.position = transform.position;
		tMeshes.transform.rotation = transform.rotation;
		tMeshes.transform.parent = transform;

		// Heat uses the hull's upgrade level and is the only part skipped by InstantiatePart's
		// durability lookup.
		heat = CreatePart("Heat", controller.upgradeHull, typeof(RocketPartHeat))[0];
		hull = CreatePart("Hull", controller.upgradeHull)[0];
		window = CreatePart("Window", controller.upgradeWindow);
		wing = CreatePart("Wing", controller.upgradeWing, typeof(RocketPartBase));
		generator = CreatePart("Generator", controller.upgradeGenerator, typeof(RocketPartCanister));
		fuelTank = CreatePart("FuelTank", controller.upgradeFuelTank, typeof(RocketPartCanister));
		engine = CreatePart("Engine", controller.upgradeEngine, typeof(RocketPartEngine));
		booster = CreatePart("Booster", controller.upgradeBooster, typeof(RocketPartBooster));
		ammo = CreatePart("Ammo", controller.upgradeAmmo, typeof(RocketPartCanister));
		gun = CreatePart("Gun", controller.upgradeGun, typeof(RocketPartGun));

		// The item collider takes the hull's box size, which InstantiatePart already shrank to
		// 80%.
		transform.FindChild("ItemCollider").GetComponent<BoxCollider>().size = hull.GetComponent<BoxCollider>().size; // align collider with hull

		// Parenting heat to the hull makes it follow the hull and go away with it.
		heat.transform.parent = hull.transform;

		// engine particles
		engineParticles.position = engine[0].transform.position;
		// Drops the fumes from the first engine's pivot by half its mesh height, to its lower end,
		// and parents them to that engine.
		engineParticles.position += new Vector3(0.0f, -engine[0].GetComponent<MeshFilter>().mesh.bounds.extents.y, 0.0f);
		engineParticles.rotation = engine[0].transform.rotation;
		engineParticles.parent = engine[0].transform;
		
		for(int i = 0; i < engine.Count; i++) {
			RocketPartEngine e = engine[i].GetComponent<RocketPartEngine>();
			// Every engine gets the same burn value from the engine curve.
			e.Prepare(burnScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeEngine)));
		}

		for(int i = 0; i < fuelTank.Count; i++) {
			RocketPartCanister g = fuelTank[i].GetComponent<RocketPartCanister>();
			// Every tank is refilled to the fuel-tank curve value. Generators and ammo clips below
			// are handled the same way.
			g.Reset(fuelTankScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeFuelTank)));
		}

		if(generator != null)
			for(int i = 0; i < generator.Count; i++) {
				RocketPartCanister g = generator[i].GetComponent<RocketPartCanister>();
				g.Reset(generatorScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeGenerator)));
			}

		if(ammo != null)
			for(int i = 0; i < ammo.Count; i++) {
				RocketPartCanister a = ammo[i].GetComponent<RocketPartCanister>();
				// The ammo curve value is truncated to a whole number of rounds.
				a.Reset((int)ammoAmountScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeAmmo)));
			}

		// Both counts start equal, so the steer ratio starts at 1.
		wingsCount.SetBoth(wing.Count);

		if(gun != null) {
			Vector3 m = Vector3.zero;
			for(int i = 0; i < gun.Count; i++) {
				// get muzzle position
				Transform t = gun[i].transform.FindChild("Barrel/SpawnPoint");
				m += t.transform.position;
				gun[i].transform.FindChild("Barrel/Blast").GetComponent<Renderer>().material = Resources.Load<Material>("Materials/RocketGunBlast");
			}
			// The gun light sits at the average muzzle position. For example, spawn points at x =
			// -1 and x = 1 place it at x = 0.
			tGunLight.transform.position = m / gun.Count;
		}

		if(booster != null) {
			// One booster speed is computed and shared by all boosters.
			float s = boosterSpeedScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeBooster));
			for(int i = 0; i < booster.Count; i++) {
				booster[i].GetComponent<RocketPartBooster>().Prepare(s);
			}
		}
	}

	/// <summary>
	/// Looks under the child named after the zero-padded level (level 3 gives "003") for a
	/// transform named name + "__" + level + "_", such as "Wing__3_". It returns null when none
	/// exists. A part whose parent name contains "Group" is cloned once per slot; any other part is
	/// cloned once at the rocket's pose.
	/// </summary>
	private List<GameObject> CreatePart(string name, int upgrade, params System.Type[] components) {
		Transform ref_t = Resources.Load<GameObject>("Models/Rocket").transform;
		Transform up_t = ref_t.FindChild(string.Format("{0:000}", upgrade));
		Transform t = Utils.FindTransform(up_t, name + "__" + upgrade + "_");
		if(t == null) {
			return null; // part not found
		}

		if(t.parent.name.Contains("Group")) { // part is part of a group
			GameObject tprefab = t.parent.GetChild(0).gameObject;
			return PropagatePart(tprefab, upgrade, components);
		} else { // normal singular part
			List<GameObject> r = new List<GameObject>();
			r.Add(InstantiatePart(t.gameObject, upgrade, components));

			// remove deprecated meshes
			for(int i = 0; i < r[0].transform.childCount; i++) {
				Transform child = r[0].transform.GetChild(i);
				Destroy(child.gameObject);
			}

			r[0].transform.position = transform.position;
			r[0].transform.rotation = transform.rotation;
			r[0].transform.parent = tMeshes.transform;
			r[0].layer = LayerMask.NameToLayer("Rocket");
			return r;
		}
	}

	/// <summary>
	/// Slot poses come from the group at the hull's upgrade level, whatever the part's level. The
	/// group name drops the last four characters of the prefab name; for example, "Wing__3_" with
	/// hull level 5 gives "Wing_Group__5_". Single-digit levels are assumed.
	/// </summary>
	private List<GameObject> PropagatePart(GameObject prefab, int upgrade, params System.Type[] components) {
		Transform ref_t = Resources.Load<GameObject>("Models/Rocket").transform;
		Transform base_t = ref_t.FindChild(string.Format("{0:000}", controller.upgradeHull));
		string groupName = prefab.name.Substring(0, prefab.name.Length-4) + "_Group__" + controller.upgradeHull + "_";
		Transform base_group = Utils.FindTransform(base_t, groupName);
		List<GameObject> r = new List<GameObject>();
		for(int i = 0; i < base_group.childCount; i++) {
			Transform child_t = base_group.GetChild(i);

			GameObject a = InstantiatePart(prefab, upgrade, components);
			a.layer = LayerMask.NameToLayer("Rocket");
			a.transform.position = hull.transform.position;
			a.transform.rotation = hull.transform.rotation;
			a.transform.parent = tMeshes.transform;

			// Each slot's pose in the model becomes the clone's local pose under tMeshes.
			a.transform.localPosition = child_t.transform.position;
			a.transform.localRotation = child_t.transform.rotation;

			r.Add(a);
		}
		return r;
	}

	/// <summary>
	/// Clones a part and names it with the "__" suffix stripped. PartDetached, GetPartLostString,
	/// the binding-level lookup and the texture path all rely on that name. It then adds a collider
	/// at 80% size, the requested components, durability and a fresh material.
	/// </summary>
	private GameObject InstantiatePart(GameObject part, int upgrade, params System.Type[] components) {
		GameObject a = Object.Instantiate(part);
		a.name = part.name;
		CutNamesEndings(a.transform); // rename correctly

		a.AddComponent<BoxCollider>().size *= 0.8f;
		for(int i = 0; i < components.Length; i++) {
			a.AddComponent(components[i]);
		}

		RocketPartBase r = a.GetComponent<RocketPartBase>();
		if(!a.name.Equals("Heat") && r != null) {
			// Durability is Lerp(0, 0.99, bindingLevel / 7). For example, level 0 gives 0, level 7
			// gives 0.99, and Lerp clamps higher levels to 0.99.
			float l = global.UserData.RocketUpgrade.BindingLevel[a.name];
			float d = Mathf.Lerp(0.0f, 0.99f, l / UpgradesCount);
			r.durability = d;
		}

		// assign material
		Material m = new Material(Shader.Find("Custom/Outlined Diffuse"));
		if(m != null) {
			// Names the material after the level and part, for example "Rocket003Wing". The
			// texture is loaded from the matching path under Textures/Rocket.
			m.name = string.Format("Rocket{0:000}{1}", upgrade, a.name);
			m.mainTexture = Resources.Load<Texture>(string.Format("Textures/Rocket/Rocket{0:000}{1}", upgrade, a.name));
			m.SetTexture("_Ramp", Resources.Load<Texture>("Textures/RampLo"));
			AssignMaterials(a.transform, m);
		}

		return a;
	}

	/// <summary>
	/// Recursively merges the renderer bounds of a transform and all its descendants.
	/// </summary>
	public static Bounds BuildBoundingBox(Transform t) {
		Bounds b = new Bounds();
		if(t.GetComponent<Renderer>() != null) {
			b.Encapsulate(t.GetComponent<Renderer>().bounds);
		}
		for(int i = 0; i < t.childCount; i++) {
			b.Encapsulate(BuildBoundingBox(t.GetChild(i)));
		}
		return b;
	}

	/// <summary>
	/// Strips each name in the subtree at its first "__", children first. Every name in the subtree
	/// must contain "__", because IndexOf returns -1 otherwise and Substring throws.
	/// </summary>
	private void CutNamesEndings(Transform t) {
		for(int i = 0; i < t.childCount; i++) {
			CutNamesEndings(t.GetChild(i));
		}
		t.name = t.name.Substring(0, t.name.IndexOf("__"));
	}

	/// <summary>
	/// Replaces every material slot of every renderer in the subtree with the same material. The
	/// array is written back because Renderer.materials returns a copy.
	/// </summary>
	private void AssignMaterials(Transform t, Material m) {
		for(int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			AssignMaterials(child, m);
		}
		if(t.GetComponent<Renderer>() != null) {
			Material[] a = t.GetComponent<Renderer>().materials;
			for(int i = 0; i < a.Length; i++) {
				a[i] = m;
			}
			t.GetComponent<Renderer>().materials = a;
		}
	}

	/// <summary>
	/// The engine curve value, plus each booster's strength while the boosters are enabled.
	/// </summary>
	public float GetMaxSpeed() {
		float r = speedScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeEngine));
		if(BoostersEnabled) {
			for(int i = 0; i < booster.Count; i++)
				r += booster[i].GetComponent<RocketPartBooster>().strength;
		}
	    return r;
	}

	public float GetSteer() {
		// The wing curve value scaled by wings left over wings built. For example, a curve value
		// of 10 with 3 of 4 wings gives 7.5.
		return steerScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeWing)) * (wingsCount.first / wingsCount.second);
	}

	/// <summary>
	/// isDead is set first so that DecreaseHealth, PartDetached and OnCollisionEnter stop their
	/// alive-only work. The pop-up listener is cleared so a pending countdown gets no further
	/// callbacks.
	/// </summary>
	public void Explode() {
		isDead = true;

		GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().SetListener(null);
		transform.FindChild("Magnet").GetComponent<RocketPartMagnet>().Disable();
		transform.FindChild("ItemCollider").gameObject.SetActive(false);
		transform.Find("Explosion").GetComponent<ParticleSystem>().Play();
		global.AudioMgr.PlaySound("Explosion000");

		hud.SelfDestructVisible = false;
		hud.HealthVisible = false;
		hud.AmmoVisible = false;
		hud.SpeedVisible = false;

		Transform[] children = tMeshes.GetComponentsInChildren<Transform>();
		for(int i = 0; i < children.Length; i++) {
			RocketPartBase r = children[i].GetComponent<RocketPartBase>();
			if(r != null) {
				// Deals a huge damage value to every RocketPartBase under the mesh container.
				r.Damage(1e10f);
			}
		}

		GameObject.Find("Ui/Results").GetComponent<FlightResults>().GameOver();

		// Stops self-righting, keeps the wreck in its Z plane and keeps 20% of its velocity.
		GetComponent<ObjectRotateUp>().enabled = false;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
		GetComponent<Rigidbody>().velocity *= 0.2f;

		Camera.main.GetComponent<CameraController>().RocketExploded();
	}

	/// <summary>
	/// Once the critical-damage pop-ups finish, it detaches itself and shows the HUD self-destruct
	/// control.
	/// </summary>
	private class CriticalDamageListener : PopUp.Listener {

		public void OnPop (string text) {
			
		}

		public void OnOut (string text) {
			
		}

		public void OnQueuedPopUpFinished () {
			GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().SetListener(null);
			GameObject.Find("/HudCanvas").GetComponent<HudCanvas>().SelfDestructVisible = true;
		}

	}

	/// <summary>
	/// Beeps on the "3", "2" and "1" pop-ups, then detaches and explodes the rocket when the queue
	/// ends.
	/// </summary>
	private class AutoDestroyListener : PopUp.Listener {

		private Global global;
		private Rocket rocket;

		public AutoDestroyListener(Global global, Rocket rocket) {
			this.global = global;
			this.rocket = rocket;
		}
		
		public void OnPop (string text) {
			switch (text) {
				case "3":
				case "2":
				case "1":
					global.AudioMgr.PlaySound("Beep");
					break;
			}
		}
		
		public void OnOut (string text) {

		}
		
		public void OnQueuedPopUpFinished () {
			GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().SetListener(null);
			rocket.Explode();
		}
		
	}

	public float GetHullStrength() {
		return GetHullStrengthAt(controller.upgradeHull);
	}

	public float GetMaxViewDistance() {
		return GetMaxViewingDistanceAt(controller.upgradeWindow);
	}

	/// <summary>
	/// Maps level 1 to 0 and UpgradesCount to 1; for example, level 4 gives 0.5. Levels outside
	/// 1..7 fall outside 0..1.
	/// </summary>
	private float GetRescaledUpgradeFactor(float upgrade) {
		return (upgrade - 1.0f) / (UpgradesCount - 1);
	}

	/// <summary>
	/// Display text for the lost-part pop-up. Parts without a special label show their stripped
	/// object name.
	/// </summary>
	private string GetPartLostString(GameObject part) {
		if(part.name == "FuelTank") {
			return "Fuel Tank\nLOST!";
		} else if(part.name == "Ammo") {
			return "Ammo Clip\nLOST!";
		} else if(part.name == "Generator") {
			return "Nitro Tank\nLOST!";
		} else {
			return part.name + "\nLOST!";
		}
	}

	/// <summary>
	/// Replaces whatever is queued with the critical-damage sequence. With autoDestruct set, a
	/// 3-2-1 countdown follows and AutoDestroyListener explodes the rocket; otherwise the player
	/// gets the self-destruct control.
	/// </summary>
	private void ContinuingFlightNotAvailable() {
		PopUp pop = GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>();
		pop.ClearQueue();
		pop.duration = 1.5f;
		pop.QueuedPopUp("Critical\ndamage");
		if(autoDestruct) {
			pop.QueuedPopUp("Automatic\ndestruction");
			pop.duration = 1.0f;
			pop.QueuedPopUp("3");
			pop.QueuedPopUp("2");
			pop.QueuedPopUp("1");
			pop.SetListener(new AutoDestroyListener(global, GetComponent<Rocket>()));
		} else {
			pop.SetListener(new CriticalDamageListener());
		}
	}

	/// <summary>
	/// The lost-part message shows only while alive with a fuel tank and engine left. The part is
	/// identified by its stripped name.
	/// </summary>
	public void PartDetached(GameObject part) {
		if(!isDead && IsFuelAvailable())
			GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().QueuedPopUp(GetPartLostString(part));
		if(part.name == "Wing") {
			wingsCount.first--;
		} else if(part.name == "Engine") {
			// Captured before removal so the critical pop-up fires only on the change from flyable
			// to not flyable.
			bool wasCrippled = IsCrippled();
			engine.Remove(part);
			if(!IsFuelAvailable()) {
				hud.FuelVisible = false;
				if(!isDead && !wasCrippled) {
					ContinuingFlightNotAvailable();
				}
			}
		} else if(part.name == "FuelTank") {
			bool wasCrippled = IsCrippled();
			fuelTank.Remove(part);
			if(!IsFuelAvailable()) {
				// stop all engines
				hud.FuelVisible = false;
				// Every remaining engine is stopped once no tank is left.
				for(int i = 0; i < engine.Count; i++) {
					engine[i].GetComponent<RocketPartEngine>().Stop();
					engine[i].GetComponent<RocketPartEngine>().UpgradeUi();
				}
				if(!isDead && !wasCrippled) {
					ContinuingFlightNotAvailable();
				}
			}
		} else if(part.name == "Gun") {
			// Keeps currentGunToShoot pointing at the same next gun. For guns [A,B,C] with current
			// 2, losing A drops it to 1, still C. Losing C while it is current and last wraps to
			// 0.
			int gunIndex = gun.IndexOf(part);
			if(gunIndex < currentGunToShoot) {
				currentGunToShoot--;
			} else if(gunIndex == currentGunToShoot && currentGunToShoot == gun.Count - 1) {
				currentGunToShoot = 0;
			}
			gun.Remove(part);
			if(!IsAmmoAvailable()) {
				hud.AmmoVisible = false;
			}
		} else if(part.name == "Ammo") {
			ammo.Remove(part);
			if(!IsAmmoAvailable()) {
				hud.AmmoVisible = false;
			}
		} else if(part.name == "Generator") {
			generator.Remove(part);
			if(!IsNitroAvailable()) {
				hud.NitroVisible = false;
			}
		} else if(part.name == "Booster") {
			booster.Remove(part);
			if(!IsNitroAvailable()) {
				hud.NitroVisible = false;
			}
		}
	}

	/// <summary>
	/// Fires only the current gun and moves round-robin to the next one, but only if the gun
	/// accepted the shot. The delay then reloads from the gun curve.
	/// </summary>
	public bool Shoot() {
		if(gun != null && gun.Count != 0 && shootDelay == 0.0f && gun[currentGunToShoot].GetComponent<RocketPartGun>().Shoot()) {
			currentGunToShoot = currentGunToShoot + 1 == gun.Count ? 0 : currentGunToShoot + 1;
			shootDelay = shootDelayScope.GetValueAt(GetRescaledUpgradeFactor(controller.upgradeGun));
			UpgradeAmmoUi();
			return true;
		}
		return false;
	}

	public void UpgradeHealthUi() {
		if(hud != null)
			hud.Health = health;
	}

	/// <summary>
	/// Sends the HUD the raw total of rounds across clips. The nitro and fuel methods send a
	/// percentage instead.
	/// </summary>
	public void UpgradeAmmoUi() {
		if(hud == null || !IsAmmoAvailable()) {
			return;
		}
		float q = 0.0f;
		float max = 0.0f;
		for(int i = 0; i < ammo.Count; i++) {
			q += ammo[i].GetComponent<RocketPartCanister>().canister.first;
			max += ammo[i].GetComponent<RocketPartCanister>().canister.second;
		}
		hud.Ammo = q;
	}

	public void UpgradeNitroUi() {
		if(hud == null) {
			return;
		}
		float q = 0.0f;
		float max = 0.0f;
		for(int i = 0; i < generator.Count; i++) {
			q += generator[i].GetComponent<RocketPartCanister>().canister.first;
			max += generator[i].GetComponent<RocketPartCanister>().canister.second;
		}
		// The percentage of nitro left across generators. For example, 30 of 120 gives 25.
		hud.Nitro = q / max * 100.0f;
	}

	public void UpgradeFuelUi() {
		if(hud == null) {
			return;
		}
		float q = 0.0f;
		float max = 0.0f;
		for(int i = 0; i < fuelTank.Count; i++) {
			q += fuelTank[i].GetComponent<RocketPartCanister>().canister.first;
			max += fuelTank[i].GetComponent<RocketPartCanister>().canister.second;
		}
		if(hud != null)
			hud.Fuel = q / max * 100.0f;
	}

	/// <summary>
	/// Every engine gets the same change, which is why GetThrottle can read only the first engine.
	/// </summary>
	public void AdjustThrottle(int t) {
		for(int i = 0; i < engine.Count; i++) { // engine changes
			engine[i].GetComponent<RocketPartEngine>().AdjustThrottle(t);
		}
	}

	public int GetThrottle() {
		return engine[0].GetComponent<RocketPartEngine>().GetThrottle();
	}

	public bool isFullSpeed() {
		// Checks the count first so GetThrottle never indexes an empty list.
		return engine.Count != 0 && GetThrottle() == 100;
	}

	/// <summary>
	/// The state is read from the first booster. The setter does nothing when the boosters are
	/// already in the requested state.
	/// </summary>
	public bool BoostersEnabled {
		get { return booster != null && booster.Count != 0 && booster[0].GetComponent<RocketPartBooster>().isEnabled(); }
		set {
			if(value) {
				if(booster == null || this.BoostersEnabled)
					return;
				else {
					for(int i = 0; i < booster.Count; i++)
						booster[i].GetComponent<RocketPartBooster>().Enable();
				}
			} else {
				if(!this.BoostersEnabled)
					return;
				else {
					for(int i = 0; i < booster.Count; i++)
						booster[i].GetComponent<RocketPartBooster>().Disable();
				}
			}
		}
	}

	public bool IsShooting() {
		if(gun == null)
			return false ;
		for(int i = 0; i < gun.Count; i++) {
			if(gun[i].GetComponent<RocketPartGun>().IsShooting())
				return true;
		}
		return false;
	}

	/// <summary>
	/// Health is capped at 100, and each part is repaired by half the amount.
	/// </summary>
	public void IncreaseHealth(float amount) {
		health = Mathf.Min(health + amount, 100.0f);
		RocketPartBase[] rs = tMeshes.GetComponentsInChildren<RocketPartBase>();
		foreach (RocketPartBase r in rs) {
			r.Repair(amount * 0.5f);
		}
	}

	/// <summary>
	/// Explode runs only on the first drop to 0. The health UI updates in every case.
	/// </summary>
	private void DecreaseHealth(float v) {
		health = Mathf.Max(0.0f, health - v);
		if(health == 0.0f && !isDead)
			Explode();
		UpgradeHealthUi();
	}

	/// <summary>
	/// The immobilize duration comes from the lightning curve at the controller's lightning level.
	/// </summary>
	public void Immobilize() {
		float t = GetLightningAt(controller.upgradeLightning);
		Immobilize(t);
	}

	public void Immobilize(float time) {
		// stop engines
		immobilizeTime = time;
		// Immobilizing costs 50 times the hull strength in health and stops the first engine and
		// the boosters.
		DecreaseHealth(50.0f * GetHullStrength());
		immobilized.SetActive(true);
		global.AudioMgr.PlaySoundLooped("Electricity");
		if(engine.Count != 0) {
			RocketPartEngine r = engine[0].GetComponent<RocketPartEngine>();
			if(r != null) {
				engine[0].GetComponent<RocketPartEngine>().Stop();
				BoostersEnabled = false;
			}
		}
	}

	/// <summary>
	/// Resumes only the first engine.
	/// </summary>
	public void ReIgnite() {
		if(engine.Count != 0) {
			engine[0].GetComponent<RocketPartEngine>().Resume();
		}
	}

	private void LateUpdate() {
		// Skipped while time is stopped, such as a zero timescale.
		if(Time.deltaTime == 0) {
			return;
		}

		// Recomputed every frame and pushed to the moon-mission results when they exist. The HUD
		// distance is clamped at 0 below the launch height.
		int distance = (int)((transform.position.y / BuildScene.WorldHeight) * 238855);
		GameObject results = GameObject.Find("Ui/Results");
		if(results && results.GetComponent<FlightResultsMoonMission>()) {
			results.GetComponent<FlightResultsMoonMission>().SetDistance(distance);
		}
		if(hud != null && !isDead) {
			hud.Speed = GetComponent<Rigidbody>().velocity.magnitude;
			hud.Distance = Mathf.Max(0, distance - initialDistanceInMiles);
		}
	}

	/// <summary>
	/// FixedUpdateRef does nothing until this sets liftOff.
	/// </summary>
	public void LiftOff(bool gravity) {
		liftOff = true;
		GetComponent<ObjectRotateUp>().enabled = true;
		GetComponent<Rigidbody>().useGravity = gravity;
	}

	public void UpdateImmobilize() {
		// update status of lightning effect
		if(immobilized.activeSelf) {
			// Volume comes from the game's electricity curve at immobilizeTime / 5, and the bolt
			// width is 3 times that volume. The effect and sound end when immobilizeTime is
			// exactly 0.
			float volume = GameObject.Find("/Game").GetComponent<GameBase>().electricity.Evaluate(immobilizeTime / 5.0f);
			global.AudioMgr.SetSoundVolume("Electricity", volume);
			immobilized.transform.Rotate(Vector3.up, Time.deltaTime * 50.0f);
			for(int i = 0; i < immobilized.transform.childCount; i++) {
				immobilized.transform.GetChild(i).GetComponent<Lightning>().lineScale = volume * 3.0f;
			}
			if(immobilizeTime == 0.0f) {
				immobilized.gameObject.SetActive(false);
				global.AudioMgr.StopSound("Electricity");
			}
		}
	}

	/// <summary>
	/// Skipped while paused or before lift-off. Thrust needs the first child named "Engine" under
	/// the container to burn fuel this step.
	/// </summary>
	public void FixedUpdateRef() {
		if(hud != null && hud.Paused) {
			return;
		}

		if(!liftOff) {
			return;
		}

		UpdateImmobilize();

		// move in the air
		if(immobilizeTime == 0.0f && tMeshes.transform.FindChild("Engine") != null && tMeshes.transform.FindChild("Engine").GetComponent<RocketPartEngine>().Burn(Time.fixedDeltaTime)) {
			//Tweakable
			float targetSpeed = GetMaxSpeed() * (engine[0].GetComponent<RocketPartEngine>().GetThrottle() / 100.0f);
			speed += speed < targetSpeed ? 0.5f : -0.5f;
			// Velocity moves 2% per step toward the rocket's up direction times speed, minus
			// gravity, which adds an upward term that offsets gravity.
			GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, transform.up * speed - Physics.gravity, 0.02f);
		}

		// steer in the air
		if(immobilizeTime == 0.0f) {
			float horizontalAxis = controller.InputHorizontal;
			// Rotates about Z by -(input × 0.75) × steer × 0.025 degrees per step. For example,
			// input 1 with steer 20 turns by -0.375°.
			GetComponent<Rigidbody>().rotation = Quaternion.AngleAxis(-(horizontalAxis * 0.75f) * GetSteer() * 0.025f, Vector3.forward) * GetComponent<Rigidbody>().rotation;
		}

		// Cleared every step, so the aim flag and cross stay on only if something sets them again
		// afterward.
		targetAimed = false;
		transform.Find("AimCross").gameObject.SetActive(false);
	}

	/// <summary>
	/// Each resource needs both a source part and a consumer part: tanks and engines, generators
	/// and boosters, clips and guns.
	/// </summary>
	public bool IsFuelAvailable() {
		return fuelTank != null && fuelTank.Count != 0 && engine != null && engine.Count != 0;
	}

	public bool IsNitroAvailable() {
		return generator != null && generator.Count != 0 && booster != null && booster.Count != 0;
	}

	public bool IsAmmoAvailable() {
		return ammo != null && ammo.Count != 0 && gun != null && gun.Count != 0;
	}

	/// <summary>
	/// Also true when no tanks remain, because the loop finds nothing to disprove it.
	/// </summary>
	public bool IsOutOfFuel {
		get {
			foreach(GameObject part in fuelTank) {
				if(part.GetComponent<RocketPartCanister>().IsEmpty() == false) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A list that was never built (null) does not count. Only a list emptied down to zero does.
	/// </summary>
	public bool IsCrippled() {
		return (engine != null && engine.Count == 0) || (fuelTank != null && fuelTank.Count == 0);
	}

	/// <summary>
	/// Preview values for any level, from the same curves and rescaling used at runtime.
	/// </summary>
	public float GetHullStrengthAt(int upgradeLvl) {
		return hullStrengthScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetMaxViewingDistanceAt(int upgradeLvl) {
		return viewScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetEngineFuelUsageAt(int upgradeLvl) {
		return burnScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetEnginePowerAt(int upgradeLvl) {
		return speedScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetFuelTankSizeAt(int upgradeLvl) {
		return fuelTankScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetNitroTankSizeAt(int upgradeLvl) {
		return generatorScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetSteeringAt(int upgradeLvl) {
		return steerScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetAmmoClipSizeAt(int upgradeLvl) {
		return ammoAmountScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetGunPowerAt(int upgradeLvl) {
		return gunPowerScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetGunSpeedAt(int upgradeLvl) {
		return shootDelayScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetBoosterPowerAt(int upgradeLvl) {
		return boosterSpeedScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	public float GetLightningAt(int upgradeLvl) {
		return lightningScope.GetValueAt(GetRescaledUpgradeFactor(upgradeLvl));
	}

	/// <summary>
	/// These return the live lists, so callers see PartDetached removals and can change them too.
	/// </summary>
	public GameObject gHull {
		get { return hull; }
	}

	public List<GameObject> gWindow {
		get { return window; }
	}

	public List<GameObject> gEngine {
		get { return engine; }
	}

	public List<GameObject> gGun {
		get { return gun; }
	}

	public List<GameObject> gAmmo {
		get { return ammo; }
	}

	public List<GameObject> gWing {
		get { return wing; }
	}

	public List<GameObject> gGenerator {
		get { return generator; }
	}

	public List<GameObject> gFuelTank {
		get { return fuelTank; }
	}

	public List<GameObject> gBooster {
		get { return booster; }
	}

}
