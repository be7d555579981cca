// Stand-in for the Unity prefabs of the world's entities that BuildScene places by height (pickups Fuel, Nitro, AmmoBox, RepairKey; planes, thunder cloud, UFOs, missile launcher, asteroid) and the enemies' bullets and homing missile.
using UnityEngine;

public static partial class Layouts
{
	[Resource("Prefabs/Fuel")]
	public static GameObject Res_Fuel()
	{
		return Pickup("Fuel", new Color(0.9f, 0.2f, 0.1f));
	}

	[Resource("Prefabs/Nitro")]
	public static GameObject Res_Nitro()
	{
		return Pickup("Nitro", new Color(0.2f, 0.5f, 1));
	}

	[Resource("Prefabs/AmmoBox")]
	public static GameObject Res_AmmoBox()
	{
		return Pickup("AmmoBox", new Color(0.3f, 0.5f, 0.2f));
	}

	[Resource("Prefabs/RepairKey")]
	public static GameObject Res_RepairKey()
	{
		return Pickup("RepairKey", new Color(0.7f, 0.7f, 0.75f));
	}

	static EntityEntry Entry(string prefab, float begin, float end, bool depth = false)
	{
		return new EntityEntry { prefab = Resources.Load<GameObject>("Prefabs/" + prefab), begin = begin, end = end, depth = depth };
	}

	// An enemy: a Targetable body flying along its forward, with its Mesh, the MeshChunks it breaks into and Fumes while it runs.
	static T Enemy<T>(string name, Vector3 size, Color color, Quaternion rotation, float maxSpeed, float acceler, float durability, int coins, float drag = 0) where T : EntityController
	{
		GameObject go = Obj(name);
		go.layer = LayerOf("Targetable");
		go.transform.rotation = rotation;
		Rigidbody rb = Body(go, 1, drag);
		rb.velocity = go.transform.forward * maxSpeed;
		go.AddComponent<BoxCollider>().size = size;
		T enemy = go.AddComponent<T>();
		enemy.maxSpeed = maxSpeed;
		enemy.acceler = acceler;
		enemy.durability = durability;
		enemy.coinsBurstCount = coins;
		enemy.shardsColor = color;
		Shape("Mesh", go, size, color);
		GameObject chunks = Obj("MeshChunks", go);
		for (int i = 0; i < 3; i++)
			At(Shape("Chunk" + i, chunks, size * 0.4f, color), (i - 1) * size.x * 0.3f, 0, (i - 1) * size.z * 0.3f);
		Particles(Obj("Smoke", Obj("Fumes", go)), 1, 1, Color.gray).loop = true;
		return enemy;
	}

	static GameObject Barrels(GameObject enemy, string name, Vector3 at)
	{
		GameObject gun = At(Obj(name, enemy), at.x, at.y, at.z);
		GameObject barrel = At(Shape("Barrel", gun, new Vector3(0.2f, 0.2f, 0.8f), Color.gray), 0, 0, 0.4f);
		At(Obj("SpawnPoint", barrel), 0, 0, 0.6f);
		At(Obj("BarrelBacked", gun), 0, 0, 0.1f);
		return gun;
	}

	static GameObject Plane(string name, bool acrobatic)
	{
		EntityController plane = Enemy<EntityController>(name, new Vector3(1.5f, 1.2f, 4), new Color(0.8f, 0.3f, 0.2f), Quaternion.Euler(0, 90, 0), 20, 10, 0.5f, 3);
		GameObject go = plane.gameObject;
		go.AddComponent<EntityPropelled>();
		if (acrobatic)
			go.AddComponent<PlaneAcrobatic>();
		else
			go.AddComponent<MoveSideways>();
		At(Shape("Propeller", go, new Vector3(1.6f, 0.2f, 0.1f), Color.black), 0, 0, 2.1f).AddComponent<ObjectRotateForward>().rotateSpeed = 720;
		ParticleSystemFreeze freeze = go.transform.Find("Fumes/Smoke").gameObject.AddComponent<ParticleSystemFreeze>();
		freeze.emit = true;
		return go;
	}

	[Resource("Prefabs/Plane000")]
	public static GameObject Res_Plane000()
	{
		return Plane("Plane000", false);
	}

	[Resource("Prefabs/Plane001")]
	public static GameObject Res_Plane001()
	{
		return Plane("Plane001", true);
	}

	// A thunder cloud: a trigger that strikes the rocket (Thunder: the bolt) and immobilizes it.
	[Resource("Prefabs/Cloud000")]
	public static GameObject Res_Cloud000()
	{
		GameObject go = Obj("Cloud000");
		go.layer = LayerOf("Cloud");
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(10, 4, 6);
		go.AddComponent<EntityThunderCloud>();
		Shape("Mesh", go, new Vector3(10, 4, 6), new Color(0.4f, 0.4f, 0.45f, 0.8f));
		GameObject thunder = Obj("Thunder", go);
		Lightning bolt = thunder.AddComponent<Lightning>();
		bolt.points = new[] { new Vector3(0, -3, 0), new Vector3(1, -9, 0), new Vector3(-1, -15, 0) };
		bolt.material = Paint(Color.white);
		AnimatedTexture flash = Shape("Flash", thunder, new Vector3(6, 12, 0), Color.white).AddComponent<AnimatedTexture>();
		flash._uvTieX = 4;
		flash._fps = 20;
		return go;
	}

	// A UFO that follows the rocket's AI points and shoots with its two guns: when their raycast finds the rocket, or (wave UFO) once the rocket is in its targeting sphere and ahead.
	static GameObject Ufo(string name, bool shield)
	{
		EntityController ufo = Enemy<EntityController>(name, new Vector3(4, 1.5f, 4), new Color(0.5f, 0.8f, 0.4f), Quaternion.Euler(0, 90, 0), 22, 30, 0.4f, 5, 1);
		GameObject go = ufo.gameObject;
		if (shield)
			Shape("Shield", go, new Vector3(6, 3, 6), new Color(0.3f, 0.6f, 1, 0.3f));
		EntityFollowAiTarget follow = go.AddComponent<EntityFollowAiTarget>();
		follow.speed = 2;
		follow.distanceTooClose = 12;
		GameObject gun0 = Barrels(go, "Gun0", new Vector3(-1.2f, 0, 1.5f)), gun1 = Barrels(go, "Gun1", new Vector3(1.2f, 0, 1.5f));
		GunTargetingBase aim = shield ? (GunTargetingBase)gun0.AddComponent<GunTargetingRaycast>() : go.AddComponent<GunTargetingSphere>();
		if (shield)
			((GunTargetingRaycast)aim).shootingRange = 60;
		else
			((GunTargetingSphere)aim).diameter = 40;
		EntityGunned gunned = go.AddComponent<EntityGunned>();
		gunned.targeting = aim;
		gunned.bulletPrefab = Resources.Load<GameObject>("Prefabs/EnemyBullet");
		gunned.shellPrefab = Resources.Load<GameObject>("Prefabs/GunShell");
		gunned.guns = new[] { gun0, gun1 };
		gunned.delayBetweenShots = 0.5f;
		gunned.bulletsInPoolPerGun = 8;
		gunned.shootingRange = 60;
		gunned.targetInAngle = shield ? 10 : 30;
		gunned.bulletLifetime = 1.5f;
		gunned.sound = "Laser001";
		return go;
	}

	[Resource("Prefabs/Ufo000")]
	public static GameObject Res_Ufo000()
	{
		return Ufo("Ufo000", true);
	}

	// The survival round's wave enemy.
	[Resource("Prefabs/Ufo001")]
	public static GameObject Res_Ufo001()
	{
		return Ufo("Ufo001", false);
	}

	// A slow carrier that launches homing missiles at the rocket once it enters its targeting sphere.
	[Resource("Prefabs/Launcher000")]
	public static GameObject Res_Launcher000()
	{
		EntityController launcher = Enemy<EntityController>("Launcher000", new Vector3(2, 1.5f, 5), new Color(0.4f, 0.4f, 0.5f), Quaternion.Euler(0, 90, 0), 12, 10, 0.35f, 6);
		GameObject go = launcher.gameObject;
		GunTargetingSphere sphere = go.AddComponent<GunTargetingSphere>();
		sphere.diameter = 35;
		GameObject gun = Barrels(go, "Gun0", new Vector3(0, 1, 0));
		EntityGunned gunned = go.AddComponent<EntityGunned>();
		gunned.targeting = sphere;
		gunned.bulletPrefab = Resources.Load<GameObject>("Prefabs/Missile");
		gunned.shellPrefab = null;
		gunned.guns = new[] { gun };
		gunned.delayBetweenShots = 3;
		gunned.bulletsInPoolPerGun = 4;
		gunned.shootingForce = 10;
		gunned.targetInAngle = 360;
		gunned.bulletLifetime = 7;
		gunned.sound = "Swosh";
		return go;
	}

	// A falling rock that breaks into burning pieces; EntitySetupVector3 tilts its fall.
	[Resource("Prefabs/Asteroid000")]
	public static GameObject Res_Asteroid000()
	{
		EntityAsteroid rock = Enemy<EntityAsteroid>("Asteroid000", new Vector3(4, 4, 4), new Color(0.45f, 0.35f, 0.3f), Quaternion.LookRotation(Vector3.down, Vector3.back), 25, 5, 0.25f, 2);
		GameObject go = rock.gameObject;
		EntitySetupVector3 setup = go.AddComponent<EntitySetupVector3>();
		setup.forwardForce = 20;
		setup.angle = 30;
		return go;
	}

	[Resource("Prefabs/EnemyBullet")]
	public static GameObject Res_EnemyBullet()
	{
		GameObject go = Shape("EnemyBullet", null, new Vector3(0.3f, 0.3f, 0.3f), Color.red);
		go.tag = "Bullet";
		go.layer = LayerOf("EnemyBullet");
		Body(go, 0.05f);
		go.AddComponent<SphereCollider>().radius = 0.3f;
		go.AddComponent<PoolItem>();
		go.AddComponent<GunBullet>();
		return go;
	}

	[Resource("Prefabs/Missile")]
	public static GameObject Res_Missile()
	{
		GameObject go = Shape("Missile", null, new Vector3(0.4f, 0.4f, 1.5f), Color.white);
		go.tag = "Missile";
		go.layer = LayerOf("EnemyBullet");
		Body(go, 1, 0.5f);
		go.AddComponent<SphereCollider>().radius = 0.5f;
		go.AddComponent<PoolItem>();
		GunHomingMissile missile = go.AddComponent<GunHomingMissile>();
		missile.forwardSpeed = 40;
		missile.rotationSpeed = 3;
		missile.startDelay = 0.5f;
		missile.lifeTime = 6;
		At(Obj("Exhaust", go), 0, 0, -0.8f).AddComponent<ParticleSystem>();
		return go;
	}
}
