/*
 * Returns a pooled effect to its pool once every child particle system has had time to finish, and
 * rewinds and stops those systems when it goes back.
 */
using UnityEngine;

[RequireComponent (typeof (PoolItem))]
public class PoolReturnWhenAllPsDead : MonoBehaviour, PoolItem.Listener {

	private ParticleSystem[] ps;
	private PoolItem poolItem;
	private float longestLife;
	private float elapsed;
	
	void Awake() {
		ps = transform.GetComponentsInChildren<ParticleSystem>();
		poolItem = transform.GetComponent<PoolItem>();
		
		for (int i=0; i<ps.Length; i++) {
			ParticleSystem p = ps[i];
			// Worst case for one system, for example delay 0.5 + duration 2 + lifetime 1 = 3.5
			// seconds; the largest of these across all systems is kept.
			float totalLife = p.startDelay + p.duration + p.startLifetime;
			longestLife = totalLife > longestLife ? totalLife : longestLife;
		}
	}

	void Start () {
		poolItem.SetListener(this);
	}
	
	void Update () {
		elapsed += Time.deltaTime;
		// Counts from Awake or from the last return, not from when the systems actually started.
		if (elapsed > longestLife) {
			elapsed = 0.0f;
			poolItem.ReturnToPool();
		}
    }
	
	public void OnReturnToPool() {
		elapsed = 0.0f;
		for (int i=0; i<ps.Length; i++) {
			ps[i].time = 0;
			ps[i].Stop();
		}
	}
}
