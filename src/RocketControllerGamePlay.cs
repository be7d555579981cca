/*
 * Drives the rocket in flight. Setup builds the mesh, attaches a disabled ObjectRotateUp and
 * raises the rocket by half the hull height plus the engine height. Start must find Global before
 * Update runs, because Update reads the input type from it. Update turns tilt and screen-half
 * touches, or the CnControls axes and fire buttons, into steering, booster and shooting calls on
 * the rocket, while FixedUpdate hands each physics step to the rocket.
 */
using UnityEngine;
using CnControls;

public class RocketControllerGamePlay : RocketController
{    
	Global global;
    Transform tMainCamera, tRocket;
    Rocket rocket;

    void Start()
    {
		global = GameObject.Find("Global").GetComponent<Global>();
    }

    public override void Setup(Rocket rocket)
    {
        rocket.CreateMesh();
        
        tMainCamera = Camera.main.transform;
        tRocket = rocket.transform;
        this.rocket = rocket;

        rocket.gameObject.AddComponent<ObjectRotateUp>().rotateSpeed = 30;
	    rocket.gameObject.GetComponent<ObjectRotateUp>().enabled = false;
		rocket.transform.position += Vector3.up*(rocket.GetHullHeight()*0.5f + rocket.GetEngineHeight());
    }

    void Update()
    {
        if (AudioListener.pause)
            return;

        if (!rocket.liftOff)
            return;

	    // While immobilized, the timer counts down and input is ignored; on the frame it reaches
	    // zero the rocket is re-ignited and input is read in that same frame.
	    if (rocket.immobilizeTime > 0)
	    {
		    rocket.immobilizeTime = Mathf.Max(0.0f, rocket.immobilizeTime - Time.deltaTime);

		    if (rocket.immobilizeTime != 0)
				return;
			
		    rocket.ReIgnite();
	    }

        if (global.UserData.InputType == UserData.EnumInputType.Accelerometer)
        {
            inputHorizontal = Input.acceleration.x;
            // Tilt is clamped to ±0.5 and doubled, so full steering is reached at half tilt: 0.3
            // gives 0.6, 0.8 gives 1.0. Vertical input is not set in this mode.
            inputHorizontal = 2 * (inputHorizontal<0 ? Mathf.Max(-0.5f, inputHorizontal) : Mathf.Min(0.5f, inputHorizontal));   
        }
        else
        {
            inputHorizontal = CnInputManager.GetAxis("Horizontal");
            inputVertical = CnInputManager.GetAxis("Vertical");            
	        // Boosters fire only while the stick is pushed up past 0.9.
	        rocket.BoostersEnabled = CnInputManager.GetAxis("Vertical") > 0.9f;

			if (Input.touchCount == 2 || Input.GetButton("Fire1"))
				rocket.Shoot();
        }
		
		if (Input.anyKey && Input.GetKey(KeyCode.Space))
			rocket.Shoot();

        if (global.UserData.InputType==UserData.EnumInputType.Accelerometer)
		{
			// Sentinel meaning "no finger"; any real touch index is far below it.
			const int NONE = 2989;
			int boostersFinger = NONE;
			int gunsFinger = NONE;
			Rect boostersRect = new Rect(0, 0, Screen.width/2f, Screen.height);
			Rect gunsRect = new Rect(Screen.width/2f, 0, Screen.width, Screen.height);
			for(int i=0; i<Input.touchCount; i++)
			{
				if ( boostersRect.Contains(Input.touches[i].position) )
					boostersFinger = i;
				
				if ( gunsRect.Contains(Input.touches[i].position) )
					gunsFinger = i;				
			}
			
			if (gunsFinger != NONE)
				rocket.Shoot();
        	
			// Set every frame, so lifting the finger from the left half turns the boosters off.
			rocket.BoostersEnabled = (boostersFinger != NONE);
		}
    }

    void FixedUpdate()
    {
		rocket.FixedUpdateRef();
    }
}
