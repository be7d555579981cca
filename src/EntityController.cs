/*
 * Controls a flying, possibly destructible entity bound to a BuildScene.Entity. Awake sets its
 * forward speed, adds a health bar, and prepares the MeshChunks hierarchy as physics chunks that
 * record their original pose. FixedUpdate keeps thrust, gravity and health bar visibility up to
 * date. OnCollisionEnter drains the shield or the health. At zero health it blows the chunks
 * apart, spawns effects and coins, and updates combo and achievements. Each chunk later returns
 * through RecoverInPart; once all are back they are reassembled for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class EntityController : MonoBehaviour {
	public float acceler = 10f;
	public float maxSpeed = 10f;
	public Color shardsColor = Color.black;
	[Range(0.0f, 1.0f)]
	public float durability = 1f;
	public int coinsBurstCount = 5;
	public bool destructible = true;
	public bool showHealthBar = true;

	public BuildScene.Entity entity;

	private GameObject healthBar;
	private GameObject healthBarSwitch;
	private Transform shield;
	private Color origShieldColor;
	private Vector3 origShieldScale;
	private float shieldActiveTimer;
	private Transform fumes;
	protected Pool pool;
	private int chunksCount;
	private List<EntityChunk> chunksRecovered;
	private int smokeAndFireCount;
	private Global global;

	public void Awake() {
		global = GameObject.Find("/Global").GetComponent<Global>();
		fumes = transform.FindChild("Fumes");
		chunksRecovered = new List<EntityChunk>();

        GetComponent<Rigidbody>().velocity = transform.forward * maxSpeed;
		// Randomizing acceleration to 90–100% makes copies of one prefab drift apart.
		acceler *= UnityEngine.Random.Range(0.9f, 1.0f);

		if (destructible) {
			float sizeY = transform.FindChild("Mesh").GetComponent<Renderer>().bounds.size.y;
			healthBar = Instantiate(Resources.Load<GameObject>("Prefabs/HealthBar"));
			healthBar.transform.position = transform.position;
			// The scale is applied before parenting; assigning a parent keeps the world transform.
			healthBar.transform.localScale *= 10f;
			healthBar.transform.parent = transform;
			healthBar.GetComponent<HealthBarController>().SetOffset(Vector3.up * sizeY);
			healthBarSwitch = healthBar.transform.FindChild("Mesh").gameObject;
			if (!showHealthBar) {
				healthBar.SetActive(false);
			}

			shield = transform.Find("Shield");
			if (shield) {
				origShieldColor = shield.GetComponent<Renderer>().material.color;
				origShieldScale = shield.transform.localScale;
			}

			Transform meshChunks = transform.FindChild("MeshChunks");
			if (meshChunks != null) {
				// The hierarchy is activated while it is counted, because GetComponentsInChildren
				// skips inactive objects. The count includes MeshChunks itself, which
				// PrepareInParts also adds, so the two totals match.
				meshChunks.gameObject.SetActive(true);
				chunksCount = meshChunks.GetComponentsInChildren<Transform>().Length;
				PrepareInParts(meshChunks);
				meshChunks.gameObject.SetActive(false);
			}
		}
	}

	private void OnEnable() {
		if (GameObject.FindGameObjectWithTag("Pool") != null) {
			pool = GameObject.FindGameObjectWithTag("Pool").GetComponent<Pool>();
		}
	}

	/// <summary>
	/// Walks the tree recursively. Each node gets a rigidbody with 1% of its mass, a sphere
	/// collider at 60% radius and the ExplosionParts layer. It also gets an EntityChunk that
	/// records its owner, its parent and its local pose. Every node is added to chunksRecovered, so
	/// IsPrefabReady is true after Awake.
	/// </summary>
	private void PrepareInParts(Transform node) {
		Rigidbody rigid = node.gameObject.GetComponent<Rigidbody>();
		if (rigid == null) {
			rigid = node.gameObject.AddComponent<Rigidbody>();
		}
		rigid.mass *= 0.01f;

		SphereCollider collider = node.gameObject.GetComponent<SphereCollider>();
		if (collider == null) {
			collider = node.gameObject.AddComponent<SphereCollider>();
		}
		collider.radius *= 0.6f;

		node.gameObject.layer = LayerMask.NameToLayer("ExplosionParts");

		EntityChunk entityChunk = node.gameObject.GetComponent<EntityChunk>();
		if (entityChunk == null) {
			entityChunk = node.gameObject.AddComponent<EntityChunk>();
		}
		entityChunk.prefab = this.transform;
		entityChunk.parentedTo = node.parent;
		entityChunk.origLocalPos = node.localPosition;
		entityChunk.origLocalRot = node.localRotation;
		chunksRecovered.Add(entityChunk);
		for (int i = 0; i < node.childCount; ++i) {
			PrepareInParts(node.GetChild(i));
		} 
	}

	private void TriggerInParts(Transform node) {
		// Each recursive call unparents child 0 and so shrinks childCount; the loop therefore
		// detaches children depth first until none remain.
		while (node.childCount != 0) {
			TriggerInParts(node.GetChild(0));
		}

		node.parent = null;
		float lim = 20.0f;
		// A range of ±20 clamped to ±5 puts 37.5% of draws at -5, 37.5% at 5 and the rest between
		// them.
		float x = Mathf.Clamp(UnityEngine.Random.Range(-lim, lim), -5f, 5f);
		float y = Mathf.Clamp(UnityEngine.Random.Range(-lim, lim), -5f, 5f);
		float z = Mathf.Clamp(UnityEngine.Random.Range(-lim, lim), -5f, 5f);
		Vector3 explosionDelta = new Vector3(x, y, z);
		float explosionForce = UnityEngine.Random.Range(0.25f, 0.5f);
		node.GetComponent<Rigidbody>().AddExplosionForce(explosionForce, transform.position + explosionDelta, 0f, 0f, ForceMode.Impulse);
		// Chunks fall under gravity only outside space.
		node.GetComponent<Rigidbody>().useGravity = !GameObject.Find("Game").GetComponent<GameBase>().IsInSpace(node.position);

		//fires
		if (smokeAndFireCount++ < 2) {
			GameObject prefab = pool.Fetch("SmokeAndFire");
			if (prefab != null) {
				prefab.transform.position = node.position;
				prefab.transform.rotation = node.rotation;
				prefab.transform.parent = node;
				prefab.GetComponent<ParticleSystem>().Play();
			}
		}
	}

	private void FixedUpdate() {
		if (!destructible) {
			return;
		}

		// Adds an extra gravity force on top of the rigidbody's own gravity, which speeds up
		// falling entities.
		if (entity != null && GetComponent<Rigidbody>() != null && GetComponent<Rigidbody>().useGravity) {
			GetComponent<Rigidbody>().AddForce(Physics.gravity);
		}

		// Thrust is applied only below maxSpeed, so speed hovers around it.
		if (GetComponent<Rigidbody>().velocity.magnitude < maxSpeed) {
			GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * acceler);
		}

		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		// The health bar mesh shows only while the entity is less than 25 units ahead of the
		// player along z.
		healthBarSwitch.SetActive((transform.position.z - player.position.z) < 25f);
	}

	protected void Update() {
		// Shield flash: a hit sets the timer to 0.5 and it decays to 0. Example: with 0.25 s left,
		// alpha is the original plus 0.25 and the scale is 1.05 times the original.
		if (shieldActiveTimer != 0f) {
			shieldActiveTimer = Mathf.Max(0f, shieldActiveTimer - Time.deltaTime);
			Color c = origShieldColor;
			c.a = Mathf.Lerp(origShieldColor.a, origShieldColor.a + 0.5f, shieldActiveTimer / 0.5f);
			shield.GetComponent<Renderer>().material.color = c;
			shield.transform.localScale = Vector3.Lerp(origShieldScale, origShieldScale * 1.1f, shieldActiveTimer / 0.5f);
		}
	}

	protected void OnCollisionEnter(Collision collision) {
		// Collisions are ignored while the HUD is paused.
		if (GameObject.Find("/HudCanvas").GetComponent<HudCanvas>().Paused) {
			return;
		}

		if (entity != null) {
			float force = (collision.relativeVelocity).magnitude;

			if (shield != null) {
				// A charged shield absorbs the whole hit and returns early. Example: force 40 at
				// durability 0.5 takes 10 off the shield and leaves health unchanged.
				if (entity.shield != 0f) {
					entity.shield = Mathf.Max(0f, entity.shield - force * durability * 0.5f);
					shieldActiveTimer = 0.5f;
					global.AudioMgr.PlaySound("Ufo000Shield");
					return;
				} else {
					if (shield.gameObject.activeSelf) {
						shield.gameObject.SetActive(false);
					}
				}
			}

			// Shards appear for bullet hits or for impacts faster than 30.
			if (collision.collider.name == "Bullet" || force > 30f) {
				PropagatePs("ShardsBurst", collision.contacts[0].point, shardsColor, force * 0.35f);
			}

			if (destructible) {
				// Example: at durability 0.2, health 50 and force 100, health becomes max(0, 50 -
				// 20) = 30.
				entity.health = (durability == 1f) ? 0f : Mathf.Max(0f, entity.health - force * durability);
			}

			if (entity.health == 0f) {
				transform.SendMessage("OnKilled", entity, SendMessageOptions.DontRequireReceiver);
				entity.running = false;
				Transform meshChunks = transform.FindChild("MeshChunks");
				// Without MeshChunks the entity is simply removed.
				if (meshChunks == null) {
					Debug.Log(transform.name);
					entity.RemoveFromScene();
				} else {
					// With the integer Range, the sound names run from Explosion000 to
					// Explosion003.
					global.AudioMgr.PlaySound(string.Format("Explosion{0:000}", UnityEngine.Random.Range(0, 4)));

					meshChunks.gameObject.SetActive(true);
					TriggerInParts(meshChunks);
					PropagatePs("Explosion");
					for (int i = 0; i < 6; i++) {
						PropagatePs("ShardsBurst", transform.position, shardsColor, 40f);
					}

					// Each chunk adds itself back through RecoverInPart, and the entity is ready
					// again only when all chunksCount chunks have returned.
					chunksRecovered.Clear();
					entity.RemoveFromScene();
					for (int i = 0; i < coinsBurstCount; i++) {
						GameObject coin = pool.Fetch("Coin", UnityEngine.Random.Range(5f, 7f));
						// Coin activation switches flickering off, so it is switched back on here.
						coin.GetComponent<CoinFlickering>().enabled = true;
						coin.transform.position = transform.position;
						// The direction lies in the xy plane with each component between -1 and 1.
						// Times 75, the speed reaches up to about 106.
						Vector3 direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0f);
						coin.GetComponent<Rigidbody>().velocity = direction * 75f;
					}
					Camera.main.GetComponent<CameraController>().Shake(2f, 15f);
				}

				// Combo and achievements count only kills by a Bullet. The switch reports an
				// achievement only when the count reaches exactly 10, 20, 30, 40 or 50.
				if (collision.collider.name == "Bullet") {
					int combo = GameObject.Find("Ui/ComboHit").GetComponent<PopUp>().IncreaseCombo();
					FlightResultsMoonMission results = GameObject.Find("Ui/Results").GetComponent<FlightResultsMoonMission>();
					if (results != null) {
						results.SetComboHit(combo);
						switch (results.IncreaseEnemiesShootCount()) {
							case 10: {
								global.Social.ReportAchievement(Soc.AchievementShoot10Enemies);
							} break;
							case 20: {
								global.Social.ReportAchievement(Soc.AchievementShoot20Enemies);
							} break;
							case 30: {
								global.Social.ReportAchievement(Soc.AchievementShoot30Enemies);
							} break;
							case 40: {
								global.Social.ReportAchievement(Soc.AchievementShoot40Enemies);
							} break;
							case 50: {
								global.Social.ReportAchievement(Soc.AchievementShoot50Enemies);
							} break;
						}
					}
					if (combo == 10) {
						global.Social.ReportAchievement(Soc.AchievementComboChampion);
					}
				}

				float scale = 1f;
				GameObject baam = pool.Fetch("Baam", scale);
				if (baam != null) {
					baam.GetComponent<Baam>().Reset(scale);
					baam.transform.position = transform.position;
					baam.transform.rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(-20f, 20f), Vector3.forward);
				}
			} else {
				// A hit that survives plays Clang only for destructible entities.
				if (destructible) {
					global.AudioMgr.PlaySound("Clang");
				}
			}
			if (destructible) {
				healthBar.GetComponent<HealthBarController>().SetHealth(entity.health);
			}
		}

	}
	
	private void PropagatePs(string psPrefabName) {
		GameObject prefab = pool.Fetch(psPrefabName);
		if (prefab == null) {
			return;
		}
		prefab.transform.parent = null;
		prefab.transform.position = transform.position;
		prefab.transform.rotation = transform.rotation;
		prefab.GetComponent<ParticleSystem>().Play();
	}

	private void PropagatePs(string psPrefabName, Vector3 position, Color color, float speed) {
		GameObject prefab = pool.Fetch(psPrefabName);
		if (prefab == null) {
			return;
		}
		ParticleSystem ps = prefab.GetComponent<ParticleSystem>();
		// The speed comes from the parameter, and the tint always comes from the shardsColor
		// field.
		ps.startSpeed = speed;
		ps.GetComponent<Renderer>().material.color = shardsColor;
		prefab.transform.parent = null;
		prefab.transform.position = position;
        // Particles get no gravity in space and a gravity modifier of 4 elsewhere.
        ps.gravityModifier = GameObject.Find("Game").GetComponent<GameBase>().IsInSpace(position) ? 0 : 4;
		ps.Play();
	}

	/// <summary>
	/// Binds the entity's data. Running entities fly without gravity and show their fumes; other
	/// entities fall. The shield is visible only while it has charge.
	/// </summary>
	private void ActivateEntity(BuildScene.Entity entity) {
		this.entity = entity;
		GetComponent<Rigidbody>().useGravity = !entity.running;
		if (destructible) {
			healthBar.GetComponent<HealthBarController>().SetHealth(entity.health);
		}
		if (fumes != null) {
			fumes.gameObject.SetActive(entity.running);
		}
		if (shield != null) {
			shield.gameObject.SetActive(entity.shield != 0f);
		}
	}

	private void DeactivateEntity(BuildScene.Entity entity) { }

	public bool IsPrefabReady() {
		return chunksRecovered.Count == chunksCount;
	}

	/// <summary>
	/// Each returning chunk is hidden. When the last one arrives, all chunks are stopped, put back
	/// under their recorded parent at their original local pose, and hidden again under MeshChunks,
	/// and the fire counter is reset.
	/// </summary>
	public void RecoverInPart(EntityChunk chunk) {
		chunksRecovered.Add(chunk);
		chunk.gameObject.SetActive(false);

		if (IsPrefabReady()) {

			for (int i = 0; i < chunksRecovered.Count; i++) {
				EntityChunk c = chunksRecovered[i];
				c.GetComponent<Rigidbody>().velocity = Vector3.zero;
				c.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				c.GetComponent<Rigidbody>().Sleep();
				c.gameObject.SetActive(true);
				c.transform.parent = c.parentedTo;
				c.transform.localPosition = c.origLocalPos;
				c.transform.localRotation = c.origLocalRot;
			}

			transform.FindChild("MeshChunks").gameObject.SetActive(false);

			smokeAndFireCount = 0;


		}
	}

	/// <summary>
	/// Falling means that gravity is on; EntityFollowAiTarget stops steering in that case.
	/// </summary>
	public bool isFalling() {
		return GetComponent<Rigidbody>() != null && GetComponent<Rigidbody>().useGravity;
	}

	/// <summary>
	/// Prefabs that have a Shield child start with 100 shield.
	/// </summary>
	public void OnEntityCreated(BuildScene.Entity entity) {
		if (transform.FindChild("Shield")) {
			entity.shield = 100f;
		}
	}
}
