/*
 * One chunk of a broken entity. Outside space it gets gravity acceleration in every physics step.
 * Every 5 seconds it hands itself back to its owner's RecoverInPart, which deactivates it.
 */
using UnityEngine;

public class EntityChunk : MonoBehaviour {
	public Transform prefab;
	public Transform parentedTo;
	public Vector3 origLocalPos;
	public Quaternion origLocalRot;

	private GameBase game;
	private float delay = 5f;

	private void Start() {
		game = GameObject.Find("Game").GetComponent<GameBase>();
	}

	private void FixedUpdate() {
		if (!game.IsInSpace(transform.position)) {
			// The Acceleration mode ignores the chunk's mass, which PrepareInParts has reduced.
			GetComponent<Rigidbody>().AddForce(Physics.gravity, ForceMode.Acceleration);
		}
	}

	private void Update() {
		delay -= Time.deltaTime;
		if (delay < 0f) {
			delay = 5f;
			prefab.GetComponent<EntityController>().RecoverInPart(this);
			// Any attached SmokeAndFire effect is detached, so it is not deactivated together with
			// the chunk.
			Transform smokeAndFire = transform.Find("SmokeAndFire");
			if (smokeAndFire != null) {
				smokeAndFire.transform.parent = null;
			}
		}
	}
}
