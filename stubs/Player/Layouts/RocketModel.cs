// Stand-in for the rocket's model (Resources "Models/Rocket") and the rocket object that every scene with a rocket carries.
//
// Models/Rocket: a node per level "001".."007"; in each, the parts that Rocket.CreatePart looks for, named "Part__L_".
// Hull, Heat, Window and Engine are single parts (their mesh sits off their pivot, which is the rocket's origin);
// Wing, FuelTank, Generator and Booster (level 3 up), Ammo and Gun (level 4 up) are groups "Part_Group__L_": the first
// child is the part, every child a place (position and rotation; the part's front is local +z) where PropagatePart puts one.
// NewRocket: the rocket (tag Player) with Rocket and every child that Rocket and its parts find; NewRocketController<T>:
// the controller object (tag RocketController) that Rocket.Init takes under the rocket.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Layouts
{
	static readonly string[] GroupParts = { "Wing", "FuelTank", "Generator", "Booster", "Ammo", "Gun" };

	[Resource("Models/Rocket")]
	public static GameObject Res_RocketModel()
	{
		GameObject model = Obj("Rocket");
		for (int l = 1; l <= 7; l++)
		{
			GameObject level = Obj(string.Format("{0:000}", l), model);
			float h = 3 + 0.25f * (l - 1);
			MeshPart("Hull", l, level, new Vector3(0, 0, 0), new Vector3(1.2f, h, 1.2f));
			MeshPart("Heat", l, level, new Vector3(0, 0, 0), new Vector3(1.3f, h + 0.1f, 1.3f));
			MeshPart("Window", l, level, new Vector3(0, h * 0.25f, 0.6f), new Vector3(0.6f, 0.6f, 0.2f));
			MeshPart("Engine", l, level, new Vector3(0, -h / 2 - 0.5f, 0), new Vector3(1, 1, 1));
			foreach (string part in GroupParts)
			{
				if ((part == "Generator" || part == "Booster") && l < 3 || (part == "Ammo" || part == "Gun") && l < 4)
					continue;
				Group(part, l, level, h);
			}
		}
		return model;
	}

	static GameObject MeshPart(string part, int level, GameObject parent, Vector3 center, Vector3 size)
	{
		GameObject go = Obj(part + "__" + level + "_", parent);
		Mesh mesh = new Mesh();
		mesh.name = part;
		mesh.bounds = new Bounds(center, size);
		go.AddComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// Places of a group's parts around the hull (local +z is a part's front) and the child meshes its script finds.
	static void Group(string part, int l, GameObject level, float h)
	{
		GameObject group = Obj(part + "_Group__" + l + "_", level);
		int count = part == "Wing" ? 3 : 2;
		float y = part == "Wing" ? -h / 2 + 0.3f : part == "Booster" ? -h / 2 + 0.6f : part == "Gun" ? h / 4 : 0;
		float start = part == "Wing" ? 0 : part == "FuelTank" ? 90 : part == "Generator" ? 135 : part == "Booster" ? 45 : part == "Ammo" ? 180 : 60;
		float step = part == "Wing" ? 120 : part == "Gun" ? -120 : 180;
		for (int i = 0; i < count; i++)
		{
			GameObject place = MeshPart(part, l, group, Vector3.zero, part == "Wing" ? new Vector3(0.1f, 1, 0.8f) : new Vector3(0.5f, 1, 0.5f));
			if (i > 0)
				place.name += "." + i.ToString("000");
			Quaternion rot = Quaternion.Euler(0, start + step * i, 0);
			place.transform.localRotation = rot;
			place.transform.localPosition = rot * new Vector3(0, 0, 0.9f) + new Vector3(0, y, 0);
			if (i > 0)
				continue;
			if (part == "Booster")
				MeshPart("BoosterFlame", l, place, new Vector3(0, -0.8f, 0), new Vector3(0.3f, 0.8f, 0.3f));
			if (part == "Gun")
			{
				GameObject barrel = At(MeshPart("Barrel", l, place, new Vector3(0, 0.4f, 0), new Vector3(0.15f, 0.8f, 0.15f)), 0, 0.3f, 0);
				At(Obj("SpawnPoint__" + l + "_", barrel), 0, 0.9f, 0);
				MeshPart("Blast", l, barrel, new Vector3(0, 1, 0), new Vector3(0.3f, 0.4f, 0.3f));
				At(Obj("BarrelBacked__" + l + "_", place), 0, 0.1f, 0);
			}
		}
	}

	static TwoValuesCurved Scope(float from, float to)
	{
		return new TwoValuesCurved(from, to, AnimationCurve.Linear(0, 0, 1, 1));
	}

	// The rocket (tag Player) at position, with Rocket and every child that it and its parts find.
	public static Rocket NewRocket(Transform parent, Vector3 position)
	{
		GameObject go = Obj("Rocket", parent);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Rocket");
		go.transform.position = position;
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 10;
		go.AddComponent<ObjectRotateUp>().enabled = false;
		Rocket rocket = go.AddComponent<Rocket>();
		rocket.hullStrengthScope = Scope(1, 0.02f);
		rocket.viewScope = Scope(30, 60);
		rocket.burnScope = Scope(1.5f, 0.8f);
		rocket.speedScope = Scope(25, 70);
		rocket.fuelTankScope = Scope(20, 60);
		rocket.generatorScope = Scope(10, 25);
		rocket.steerScope = Scope(60, 120);
		rocket.ammoAmountScope = Scope(20, 60);
		rocket.gunPowerScope = Scope(10, 40);
		rocket.shootDelayScope = Scope(0.4f, 0.1f);
		rocket.boosterSpeedScope = Scope(10, 30);
		rocket.lightningScope = Scope(4, 1);

		GameObject fumes = Obj("Fumes", go);
		foreach (string name in new[] { "Smoke", "Fire" })
		{
			ParticleSystem ps = Obj(name, fumes).AddComponent<ParticleSystem>();
			ps.startSpeed = 5;
			ps.startSize = 1;
			ps.emissionRate = 20;
		}
		Obj("Light", fumes).AddComponent<Light>().intensity = 2;
		GameObject lights = Obj("Lights", go);
		Inactive(Obj("Gun", lights, typeof(Light)));
		Obj("Spot", lights, typeof(Light));
		GameObject immobilized = Inactive(Obj("Immobilized", go));
		for (int i = 0; i < 3; i++)
		{
			Lightning bolt = Obj("Lightning" + i, immobilized).AddComponent<Lightning>();
			bolt.points = new[] { Quaternion.Euler(0, 120 * i, 0) * new Vector3(0, 2, 1.5f), Quaternion.Euler(0, 120 * i, 0) * new Vector3(0, -2, 1.5f) };
			bolt.radius = 0.3f;
		}
		GameObject items = Obj("ItemCollider", go, typeof(RocketHull));
		items.AddComponent<BoxCollider>().isTrigger = true;
		GameObject magnet = Obj("Magnet", go);
		SphereCollider sphere = magnet.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 10;
		magnet.AddComponent<RocketPartMagnet>().entries = new RocketPartMagnet.Entry[0];
		Obj("Explosion", go, typeof(ParticleSystem));
		Inactive(Obj("AimCross", go, typeof(AimCrossController)));
		Obj("AiTarget", go, typeof(AiTargetSphere));
		GameObject prefabs = Inactive(Obj("Prefabs", go));
		for (int l = 1; l <= 7; l++)
		{
			GameObject bullet = Obj("Bullet", Obj(string.Format("{0:000}", l), prefabs));
			bullet.tag = "Bullet";
			Rigidbody rb = bullet.AddComponent<Rigidbody>();
			rb.mass = 0.02f + 0.005f * (l - 1);
			rb.useGravity = false;
			bullet.AddComponent<SphereCollider>().radius = 0.2f;
			bullet.AddComponent<GunBullet>();
		}
		return rocket;
	}

	// The rocket's controller object (tag RocketController), reading the levels from the user data.
	public static T NewRocketController<T>() where T : RocketController
	{
		GameObject go = Obj("RocketController");
		go.tag = "RocketController";
		T controller = go.AddComponent<T>();
		controller.fetchFromUserData = true;
		return controller;
	}
}
