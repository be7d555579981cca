/*
 * Drives a pooled missile that pushes forward every physics step and, once startDelay seconds have
 * passed since Reset, turns toward its target each frame. Reset must run on every reuse: it clears
 * the timer and velocities and marks the target's AimMissile child as aimed, a mark that is lifted
 * again on the next Reset or on explosion. A collision or the end of lifeTime makes it explode
 * into pooled smoke and a sound, and then go back to the pool.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (PoolItem))]
public class GunHomingMissile : GunBulletBase
{
	public float forwardSpeed = 100;
	public float rotationSpeed = 5;
	public float startDelay = 1;
	public float lifeTime = 10;
	
	private float delay;
	private Transform target;
	private AimMissileController aimController;
	private Quaternion toRotation;
	private Pool pool;
	private PoolItem poolItem;
	
	
	
	// Use this for initialization
	void Awake()
	{
		poolItem = GetComponent<PoolItem>();
		pool = GameObject.FindGameObjectWithTag("Pool").GetComponent<Pool>();
	}
	
	// Reset
	public void Reset(Transform target)
	{
		if(aimController != null)
		{
			DecreaseRefCounting();
		}
		
		delay = 0;
		
		this.target = target;
		
		// Pooled objects keep their last motion, so both velocities are zeroed before the missile
		// flies again.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
		// target must not be null here; without an AimMissile child aimController stays null and
		// nothing is marked.
		Transform t = target.Find("AimMissile");
		if(t != null)
		{
			aimController = t.GetComponent<AimMissileController>();
			aimController.SetAimed(true);
		}
	}
	
	private void DecreaseRefCounting()
	{
		aimController.SetAimed(false);
		aimController = null;
	}
	
	// Called at fixed interval
	void FixedUpdate()
	{
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * forwardSpeed);
	}
	
	// Called every frame
	void Update()
	{
		delay += Time.deltaTime;
		
		// Target lock-in if enough delay
		if(delay >= startDelay && target != null)
		{
			Vector3 dir = target.position - transform.position;
			Quaternion toRotation = Quaternion.LookRotation(dir);
			// Each frame Slerp covers Time.deltaTime * rotationSpeed of the remaining turn, e.g.
			// 0.02 s * 5 = 0.1, so the heading bends gradually instead of snapping.
			transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * rotationSpeed);
		}
		
		// Check if life time expires
		if(delay >= lifeTime)
		{
			Explode(transform.position);
			poolItem.ReturnToPool();
		}
	}
	
	// Trigger Collider collision
	void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		
		Explode(collision.contacts[0].point);
		Camera.main.GetComponent<CameraController>().Shake(1, 15);
		poolItem.ReturnToPool();
	}
	
	// Explode after hiting properties
	private void Explode(Vector3 pos)
	{
		if(aimController != null)
		{
			DecreaseRefCounting();
		}
		
		// Integer Random.Range excludes its upper bound, so this gives 4 or 5 smokes, smoke index
		// 0 or 1 and sound index 0 to 3.
		int numberOfSmokes = Random.Range(4, 6);
		
		for(int i = 0; i < numberOfSmokes; i++)
		{
			GameObject smoke = pool.Fetch(string.Format("Smoke{0:000}", Random.Range(0, 2)));
			if(smoke != null)
			{
				smoke.transform.position = pos;
				Vector3 smokeForce = (this.GetComponent<Rigidbody>().velocity.normalized + Random.insideUnitSphere) * 40;
				smoke.GetComponent<Rigidbody>().velocity = smokeForce;
			}
		}
		GameObject.Find("Global").GetComponent<Global>().AudioMgr.PlaySound(string.Format("Explosion{0:000}", Random.Range(0, 4)));
	}
}
