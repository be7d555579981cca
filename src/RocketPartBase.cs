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
        health = Mathf.Min(health + amount, 100);
    }
	
	public virtual void Damage(float damage)
	{		
		health = Mathf.Max(0, health - damage*(1-durability));
								
		if (health == 0f && transform.parent != null)
		{			
			GameObject go = pool.Fetch("SmokeDetach");
			if (!rocket.isDead && go != null)
			{
				go.transform.parent = transform.parent;
				go.transform.localPosition = transform.localPosition;
                go.GetComponent<ParticleSystem>().Play();
			}

			transform.parent = null;	

            GameObject go1 = pool.Fetch("SmokeAndFire");
            if (go1 != null)
            {
                go1.transform.position = transform.position;
                go1.transform.parent = transform;
                go1.GetComponent<ParticleSystem>().Play();
            }

            GameObject go2 = pool.Fetch("ShardsBurst");
            if (go2 != null)
            {
                go2.transform.position = transform.position;
                go2.transform.parent = transform;
                go2.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.color = Color.gray;
                go2.GetComponent<ParticleSystem>().Play();
            }

            Vector3 adjust = new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-5f, 5f));
		    gameObject.AddComponent<Rigidbody>().AddExplosionForce(25, transform.position + adjust, 0, 0, ForceMode.Impulse);
		    gameObject.GetComponent<Rigidbody>().useGravity = !GameObject.Find("Game").GetComponent<GameBase>().IsInSpace(transform.position);

			gRocket.GetComponent<Rocket>().PartDetached(gameObject);

			if (!rocket.isDead)
				global.AudioMgr.PlaySound("Explosion000");
		}		
	}
}
