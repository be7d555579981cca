/*
 * An asteroid entity that adds a spin around its forward axis to the EntityController behaviour.
 * When a collision leaves its health at zero, it sprays pooled Fire particles.
 */
using UnityEngine;

public class EntityAsteroid : EntityController {
	private float rotationSpeed;

	private void Start() {
		// The integer overload returns 100 to 199 degrees per second.
		rotationSpeed = Random.Range(100, 200);
	}

	protected new void Update() {
		base.Update();
		transform.Rotate(Vector3.forward, Time.deltaTime * rotationSpeed);
	}

	private void OnCollisionEnter(Collision collision) {
		base.OnCollisionEnter(collision);
		if (entity.health == 0f) {
			Vector3 velocity = GetComponent<Rigidbody>().velocity;
			// The integer Range gives 2 or 3 particles.
			int pCount = Random.Range(2, 4);
			for (int i = 0; i < pCount; i++) {
				GameObject prefab = pool.Fetch("Fire");
				// Stops at the first fetch that returns nothing, so fewer particles may appear.
				if (prefab == null) {
					return;
				}
				prefab.transform.parent = null;
				prefab.transform.position = transform.position;
				// Each particle takes the asteroid's velocity, turned by -15 to 14 degrees around
				// up and scaled by 0.9 to 1.1.
				prefab.GetComponent<Rigidbody>().velocity = Quaternion.AngleAxis(Random.Range(-15, 15), Vector3.up) * velocity * Random.Range(0.9f, 1.1f);
				prefab.GetComponent<ParticleSystem>().Play();
			}
		}
	}
}
