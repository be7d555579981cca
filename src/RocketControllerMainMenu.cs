/*
 * Shows the rocket as a still menu display. Setup builds the mesh, doubles the start speed of the
 * engine's smoke and fire particles and adds a ParticleSystemFreeze to each, with the smoke one
 * randomized and frozen at once. Update and FixedUpdate are empty, so the rocket gets neither
 * input nor physics steps.
 */
using UnityEngine;

public class RocketControllerMainMenu : RocketController
{
    Transform tMainCamera, tRocket;
    Rocket rocket;

    public override void Setup(Rocket rocket)
    {
        rocket.CreateMesh();
        
        tMainCamera = Camera.main.transform;
        tRocket = rocket.transform;
        this.rocket = rocket;

		tRocket.FindChild("Meshes/Engine/Fumes/Smoke").GetComponent<ParticleSystem>().startSpeed *= 2;
		ParticleSystemFreeze pSystemFreeze = tRocket.FindChild("Meshes/Engine/Fumes/Smoke").gameObject.AddComponent<ParticleSystemFreeze>();
		pSystemFreeze.RandomValue = true;
		pSystemFreeze.Perform(true);
		
		tRocket.FindChild("Meshes/Engine/Fumes/Fire").GetComponent<ParticleSystem>().startSpeed *= 2;
		tRocket.FindChild("Meshes/Engine/Fumes/Fire").gameObject.AddComponent<ParticleSystemFreeze>();
    }

    void Update()
    {        
    }

    void FixedUpdate()
    {
    }
}
