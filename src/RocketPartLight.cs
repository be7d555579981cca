/*
 * Runs the night light. While the part is attached and the ambient light factor is at most 0.5,
 * each frame burns power from a Generator canister, and the light cone shows only while that burn
 * succeeds. Prepare sets the rate that Burn applies per second.
 */
using UnityEngine;

public class RocketPartLight : RocketPartBase
{

	GameObject lightCone;
	GameObject lights;
	float burnValue;
	CameraController camControl;
	Game game;

	void Start ()
	{

		lightCone = transform.FindChild ("LightCone").gameObject;
		lights = gRocket.transform.FindChild ("Lights/Spot").gameObject;
		lightCone.SetActive (false);

		camControl = Camera.main.GetComponent<CameraController> ();

		game = GameObject.Find ("Game").GetComponent<Game> ();
	}

	void Update ()
	{

		// pause ignore
		if (Time.deltaTime == 0) {
			return;
		}

		// A detached part has no parent, so its cone is forced off.
		if (transform.parent == null) {
			if (lightCone.activeSelf) {
				lightCone.SetActive (false);
			}
		} else {
			bool nightTime = game.GetAmbientLightFactor () <= 0.5f;
			if (nightTime) {
				bool burned = Burn (Time.deltaTime);
				if (!burned && lightCone.activeSelf) {
					lightCone.SetActive (false);
				} else if (burned && !lightCone.activeSelf) {
					lightCone.SetActive (true);
				}
			} else if (lightCone.activeSelf) {
				lightCone.SetActive (false);
			}
		}
	}

	public override void Damage (float damage)
	{

		base.Damage (damage);

		// health comes from the base part; when it reaches zero the cone goes dark at once.
		if (health == 0) {
			lightCone.SetActive (false);
		}
	}

	public void Prepare (float amount)
	{
		this.burnValue = amount;
	}

	/// <summary>
	/// Uses the first non-empty child named Generator under Meshes and drains burnValue × dt from
	/// it; burnValue 0.5 over a 0.02 s frame burns 0.01. Returns false when no such canister has
	/// power left.
	/// </summary>
	public bool Burn (float dt)
	{

		Transform meshes = gRocket.transform.Find ("Meshes");

		for (int i = 0; i < meshes.childCount; ++i) {

			GameObject go = meshes.GetChild (i).gameObject;

			if (go.name == "Generator") {

				RocketPartCanister generator = go.transform.GetComponent<RocketPartCanister> ();

				if (generator.IsEmpty ()) {
					continue;
				}
				
				generator.Burn (burnValue * dt);

				return true;
			}
		}

		return false;
	}
}
