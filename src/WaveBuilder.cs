/*
 * Every spawnTime seconds, adds one prefab entity at a random point around the player-tagged
 * rocket, through the parent BuildScene, aimed at the rocket's AiTarget child.
 */
using UnityEngine;

public class WaveBuilder : MonoBehaviour {
	public GameObject prefab;

	private float timer;
	private Transform rocket;
	private float spawnTime = 2.0f;

	// Use this for initialization
	void Start () {
		rocket = GameObject.FindGameObjectWithTag("Player").transform;
		// Starting full makes the first spawn happen on the first frame.
		timer = spawnTime;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		if (timer > spawnTime) {
			Vector3 target = rocket.FindChild("AiTarget").transform.position;
			// A random unit direction, 100 units out, or 160 when IsAndroidTV is set.
			Vector3 loc = rocket.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0).normalized*(UnityHelper.IsAndroidTV ? 160 : 100);
			loc = new Vector3(loc.x, loc.y, transform.parent.GetComponent<BuildScene>().depth);
			Vector3 dir = (target - loc).normalized;
			
			transform.parent.GetComponent<BuildScene>().AddEntity(loc.x, loc.y, prefab, dir);
			timer = 0;
		}
	}

	public void IncreaseSpeed() {
		// From 2.0, sixteen calls reach the 0.4 floor.
		spawnTime = Mathf.Max(0.4f, spawnTime - 0.1f);
	}
}
