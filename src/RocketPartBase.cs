/*
 * Base for rocket parts with health and durability. Awake finds Global, the rocket tagged Player
 * and, if present, the pool. Damage lowers health after durability is applied. When health reaches
 * zero on an attached part, Damage detaches the part with pooled smoke, fire and shard effects,
 * gives it a Rigidbody with an explosion impulse and reports it to the rocket.
 */
using UnityEngine;

public class RocketPartBase : MonoBehaviour
{
    protected GameObject gRocket;
    protected Rocket rocket;
	protected Pool pool;
    protected Global global;

    [Range(0,100)] public float health = 100;
    [Range(0, 1)] public float durability = 0.5f;

    public void Awake()
    {			        
		global = GameObject.Find("Global").GetComponent<Global>();

        gRocket = GameObject.FindGameObjectWithTag("Player");
        rocket = gRocket.GetComponent<Rocket>();

		GameObject gPool = GameObject.FindGameObjectWithTag("Pool");
		if (gPool != null)
			pool = gPool.GetComponent<Pool>();		
    }
	
    public void Repair(float amount)
    {
        // Health is capped at 100.
        health = Mathf.Min(health + amount, 100);
    }
	
	public virtual void Damage(float damage)
	{		
		// Durability is the share of damage blocked: 20 damage at 0.5 durability removes 10.
		health = Mathf.Max(0, health - damage*(1-durability));
								
		// The parent check makes detachment happen once; later hits on a loose part only keep its
		// health at 0.
		if (health == 0f && transform.parent != null)
		{			
			GameObject smokeDetach = pool.Fetch("SmokeDetach");
			if (!rocket.isDead && smokeDetach != null)
			{
				// This smoke stays on the rocket where the part was attached, and is skipped once
				// the rocket is dead.
				smokeDetach.transform.parent = transform.parent;
				smokeDetach.transform.localPosition = transform.localPosition;
                smokeDetach.GetComponent<ParticleSystem>().Play();
			}

			// The part is unparented before the fire and shard effects are attached, so those
			// effects travel with the loose part.
			transform.parent = null;	

            GameObject smokeAndFire = pool.Fetch("SmokeAndFire");
            if (smokeAndFire != null)
            {
                smokeAndFire.transform.position = transform.position;
                smokeAndFire.transform.parent = transform;
                smokeAndFire.GetComponent<ParticleSystem>().Play();
            }

            GameObject shardsBurst = pool.Fetch("ShardsBurst");
            if (shardsBurst != null)
            {
                shardsBurst.transform.position = transform.position;
                shardsBurst.transform.parent = transform;
                shardsBurst.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.color = Color.gray;
                shardsBurst.GetComponent<ParticleSystem>().Play();
            }

            Vector3 adjust = new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-5f, 5f));
		    gameObject.AddComponent<Rigidbody>().AddExplosionForce(25, transform.position + adjust, 0, 0, ForceMode.Impulse);
		    // Gravity applies to the loose part only where GameBase says the position is not in
		    // space.
		    gameObject.GetComponent<Rigidbody>().useGravity = !GameObject.Find("Game").GetComponent<GameBase>().IsInSpace(transform.position);

			gRocket.GetComponent<Rocket>().PartDetached(gameObject);

			if (!rocket.isDead)
				global.AudioMgr.PlaySound("Explosion000");
		}		
	}
}
