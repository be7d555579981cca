/*
 * Prepares the rocket for the moon landing with a rotating helper and lift-off already set, then
 * forwards each FixedUpdate to the rocket's physics step; it reads no input.
 */
using UnityEngine;

public class RocketControllerMoonLanding : RocketController
{    
    Transform tMainCamera, tRocket;
    Rocket rocket;

    public override void Setup(Rocket rocket)
    {
        rocket.CreateMesh();
        
        tMainCamera = Camera.main.transform;
        tRocket = rocket.transform;
        this.rocket = rocket;

        rocket.gameObject.AddComponent<ObjectRotateUp>().rotateSpeed = 30;
		rocket.liftOff = true;
    }

    void FixedUpdate()
    {
		rocket.FixedUpdateRef();        
    }
}
