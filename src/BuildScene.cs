/*
 * Generates a vertical world of pooled objects around the player and streams them in and out of
 * view. Start fills the pool, splits WorldHeight into chunks of worldChunkHeight metres, and seeds
 * the lower part of the world, or a band around zero when VerticalWrap is set. Update builds more
 * of the world ahead of the player, then walks the five chunks around the camera. In that walk
 * each lightweight Entity is wrapped horizontally around the player and gets a pooled GameObject
 * when it enters the view. While visible it is synced back from that object's physics, and its
 * object is returned to the pool when it leaves. Entities live in chunk lists and move between
 * them as their y changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuildScene : MonoBehaviour
{
	#region SerializedFields
	public int				depth;
	/// <summary>
	/// Each entry's begin and end are percentages of WorldHeight, and its depth flag enables the
	/// approaching-camera variant in Entity.
	/// </summary>
	public EntityEntry[]	prefabs;	//property --> visual
	/// <summary>
	/// When set, generation starts centred on y = 0, chunk indices in Update are not clamped, and
	/// the camera skips its top-of-world and low-altitude checks.
	/// </summary>
	public static bool		VerticalWrap;
	#endregion
	
	/// <summary>
	/// Spawn record kept for every object in the world, whether or not it currently has a
	/// GameObject; position, velocity and rotation persist while the visual sits in the pool.
	/// </summary>
	public class Entity {
		public string		type;		//property
		public Vector3		position;
		public Vector3		velocity;
		public Vector3		angularVelocity;
		public Quaternion 	rotation;
		[Range(0,100)]
		public float		health;
		[Range(0,100)]
		public float		shield;
		public bool			running;
		
		/// <summary>
		/// Null while the entity has no visual; otherwise a pooled object that must go back through
		/// ReturnToPool.
		/// </summary>
		public GameObject			prefabInstance;
		private	BuildScene			scene;
		/// <summary>
		/// The chunk list that currently holds this entity; RemoveEntity and chunk moves rely on it
		/// being set right after construction.
		/// </summary>
		public List<Entity>			worldChunk;
		
		/// <summary>
		/// Reads the motion of a template to set the initial state: the shared pool's peeked item
		/// if that pool has one, else the prefab. typeId indexes both prefabTypes and prefabs, so
		/// the two must stay in the same order, as PoolInitialisation builds them.
		/// </summary>
		public Entity(float x, float y, int typeId, BuildScene outer) {
			scene = outer;
			type = outer.prefabTypes[typeId];
			
			GameObject template = (outer.global.Pool.IsItemAvailable(type)) ? outer.global.Pool.Peek(type)
																			: outer.GetPrefabTemplate(type);
			health = 100;
			shield = 0;
			
			float z = outer.depth;
			bool approachingCamera = false;
			
			if(outer.prefabs[typeId].depth){
				// One in four depth-enabled entities is pushed back along z by four times the
				// template speed, so speed 30 adds 120 to depth; its motion is turned 90 degrees
				// about the vertical axis.
				approachingCamera = UnityEngine.Random.Range(0, 4) == 0;
				z += approachingCamera ? template.GetComponent<Rigidbody>().velocity.magnitude * 4 : 0;
			}
			position = new Vector3(x, y, z);
			prefabInstance = null;
			
			if(template.GetComponent<Rigidbody>() != null){
				if(approachingCamera) {
					Quaternion qua = Quaternion.AngleAxis(90, Vector3.up);
					velocity = qua * template.GetComponent<Rigidbody>().velocity;
					angularVelocity = qua * template.GetComponent<Rigidbody>().angularVelocity;
					rotation = qua * template.transform.rotation;
				}
				else {
					// Without an EntitySetup a coin flip either copies the template motion or
					// mirrors it, so objects travel in both directions; with one, that component
					// sets the state on this entity itself.
					if(template.GetComponent<EntitySetup>() == null) {
						if(UnityEngine.Random.Range(0, 2) == 0) {
							velocity = template.GetComponent<Rigidbody>().velocity;
							angularVelocity = template.GetComponent<Rigidbody>().angularVelocity;
							rotation = template.transform.rotation;
						}
						else {
							velocity = -template.GetComponent<Rigidbody>().velocity;
							angularVelocity = -template.GetComponent<Rigidbody>().angularVelocity;
							rotation = Quaternion.Inverse(template.transform.rotation);
						}
					}
					else {
						EntitySetup setup = template.GetComponent<EntitySetup>();
						setup.Setup(this);
					}
				}
			}
			
			running = true;
		}
		
		/// <summary>
		/// Removes the entity from its chunk list and frees any visual; callers iterating a chunk
		/// must allow for the list shrinking.
		/// </summary>
		public void RemoveFromScene() {
			scene.RemoveEntity(this);
		}
	}
	
	
	/// <summary>
	/// A y maps to chunk index y / worldChunkHeight, e.g. 1234 gives chunk 12.
	/// </summary>
	public int	 worldChunkHeight = 100; //amount of meters
    /// <summary>
    /// Width of the band around the player that entities wrap inside; Start shrinks it to 90%
    /// unless running on Android TV.
    /// </summary>
    public float worldWidth = 800f; //amount of meters
    
	/// <summary>
	/// Vertical spacing between spawn attempts, with at most one entity per step.
	/// </summary>
	public float yPace = 6f;
	/// <summary>
	/// Absolute y ranges per prefab, computed from the percentage entries.
	/// </summary>
	private float[] prefabsBegin;
	private float[] prefabsEnd;
	/// <summary>
	/// Chunk count and all percentage-based spawn ranges derive from this height.
	/// </summary>
	public static float WorldHeight = 10000f;
	
	/// <summary>
	/// Local pool for prefabs that the shared pool in Global does not hold.
	/// </summary>
	private Pool pool;
	private List<string>	prefabTypes;
	private SceneWorldChunks world;
	
	private GameObject goPlayer;
	private Transform  tPlayer;
	private GameObject goMainCam;
	private Transform  tMainCam;
	private Camera	   cMainCam;
	
	/// <summary>
	/// Top of the generated region; Update extends generation from here.
	/// </summary>
	private float	yWorldCreatedTo;
	
	private Global global;
	
	
    #region UnityMethods
	
    /// <summary>
    /// The player must be tagged Player and a main camera must exist when the scene loads.
    /// </summary>
    private void Awake() {
		goPlayer    = GameObject.FindWithTag("Player");
		tPlayer     = goPlayer.transform;
		goMainCam	= GameObject.Find("CameraMain");
		tMainCam 	= Camera.main.transform;
		cMainCam	= Camera.main;
	}
    
	/// <summary>
	/// Must run after global is assigned. Converts each entry's range (begin 10 and end 30 with
	/// height 10000 give 1000 to 3000), records its name as the type for that index, and creates 15
	/// local instances only when the shared pool lacks that name.
	/// </summary>
	private void PoolInitialisation() {
		pool = gameObject.AddComponent<Pool>();
        prefabTypes = new List<string>();
		
		prefabsBegin = new float[prefabs.Length];
		prefabsEnd	= new float[prefabs.Length];
		
		for(int i = 0; i < prefabs.Length; ++i) {
			float pBegin = WorldHeight * (prefabs[i].begin / 100f);
			float pEnd	 = WorldHeight * (prefabs[i].end   / 100f);
			
			prefabsBegin[i] = pBegin;
			prefabsEnd[i]   = pEnd;
			
			string prefabName = prefabs[i].prefab.name;
			prefabTypes.Add(prefabName);
			if(!global.Pool.IsItemAvailable(prefabName)) {
				pool.CreatePool(prefabs[i].prefab, 15);
			}
		}
	}
	
	/// <summary>
	/// Linear search by prefab name; returns null when no entry matches.
	/// </summary>
	public GameObject GetPrefabTemplate(string prefabName) {
		foreach(EntityEntry prefabInfo in prefabs){
			if(string.Equals(prefabName, prefabInfo.prefab.name)){
				return prefabInfo.prefab;
			}
		}
		return null;
	}

	// Use this for initialization
	private void Start()
	{
		global = GameObject.Find("Global").GetComponent<Global>();
		
		// With no prefabs nothing is set up and world stays null, which makes Update return at
		// once.
		if(prefabs.Length == 0) {
			return;
		}
		
        worldWidth *= (UnityHelper.IsAndroidTV) ? 1.0f : 0.9f;
		
		PoolInitialisation();
		
		// 10000 / 100 gives 100 chunks.
		int worldChunkCount = (int)(WorldHeight / worldChunkHeight);
		world = new SceneWorldChunks(this, worldChunkCount);
		
        // Without wrap only the first 10% (0 to 1000) is built; with wrap the band from -5000 to
        // 5000 is built at once.
        if(!VerticalWrap)
		{
			yWorldCreatedTo = WorldHeight * 0.1f;
			CreatePartOfWorld(0, yWorldCreatedTo);
		}
        else
		{
			yWorldCreatedTo = WorldHeight * 0.5f;
			CreatePartOfWorld(-yWorldCreatedTo, yWorldCreatedTo);
		}
	}
	
	/// <summary>
	/// Steps y from yBegin to yEnd by yPace and picks at most one prefab among those whose range
	/// strictly contains y. It places that prefab in one of four horizontal lanes across
	/// worldWidth, cycling the lane so consecutive spawns spread out.
	/// </summary>
	private void CreatePartOfWorld(float yBegin, float yEnd) {
		var spawnCoordinates = new List<int>();
        var spawnedCount = 0;

		for(float y = yBegin; y < yEnd; y += yPace) {
            spawnCoordinates.Clear();
			
			for(int j = 0; j < prefabTypes.Count; ++j) {
				if(	   y > prefabsBegin[j] 
					&& y < prefabsEnd[j])
				{
					spawnCoordinates.Add(j);
				}
			}
			if(spawnCoordinates.Count == 0) {
				continue;
			}
			// The cast truncates toward zero, so y from -99 to 99 lands in chunk 0.
			List<Entity> list = world[(int)(y / worldChunkHeight)];
			
			float xPartsCount = 4.0f;
            float xPartSpace = worldWidth / xPartsCount;

            // Lane index runs 1, 2, 3, 0, 1, ...; with worldWidth 720 each lane is 180 wide, so
            // lane 2 covers player.x to player.x + 180 before the random offset.
            if ((spawnedCount = spawnedCount + 1) == xPartsCount)
            {
                spawnedCount = 0;
            }
            var x = tPlayer.position.x - worldWidth * 0.5f + xPartSpace * spawnedCount + UnityEngine.Random.value * xPartSpace;
            // Perlin noise over x and y chooses among the eligible types, so neighbouring spawns
            // tend to share a type. A value of exactly 1 is folded to 0, and any other value that
            // would index past the list skips this step.
            var noise = Mathf.PerlinNoise(x / worldWidth * 50, y / WorldHeight * 50);
            noise = (noise == 1) ? 0 : noise;
			int typeId = (int)(noise * spawnCoordinates.Count);
			if(typeId >= spawnCoordinates.Count){
				continue;
			}
			typeId = spawnCoordinates[typeId];
			Entity newEntity = new Entity(x, y, typeId, this);
			
			
			newEntity.worldChunk = list;
			
			string type = prefabTypes[typeId];
			
			// Only the peeked pool item's EntityController receives OnEntityCreated; nothing is
			// fetched here.
			GameObject target = (global.Pool.IsItemAvailable(type)) ? global.Pool.Peek(type)
																	: pool.Peek(type);
			
			EntityController script = target.GetComponent<EntityController>();
			if(script != null) {
				script.OnEntityCreated(newEntity);
			}
			
			list.Add(newEntity);
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		// world is null when Start returned early on an empty prefab list.
		if(world == null) {
			return;
		}
		
		if(yWorldCreatedTo < WorldHeight){
			// Builds five more chunks (500 metres) once the player comes within 1000 of the
			// generated edge, capped at WorldHeight.
			if(tPlayer.position.y > yWorldCreatedTo - 1000) {
				float yBegin = yWorldCreatedTo;
				yWorldCreatedTo = Mathf.Min(yWorldCreatedTo + worldChunkHeight * 5, WorldHeight);
				CreatePartOfWorld(yBegin, yWorldCreatedTo);
			}
		}
		
		world.Update();
		
		// Tangent of half the vertical field of view, used to size the view at each entity's
		// depth.
		float tan = Mathf.Tan(cMainCam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float playerLeftLimit = goPlayer.transform.position.x - worldWidth / 2;
		float playerRightLimit = goPlayer.transform.position.x + worldWidth / 2;
		// Processes five chunks starting two below the camera's chunk, so camera y 1234 gives
		// chunks 10 to 14. Without wrap the range is clamped to the world's chunk count; with wrap
		// it follows the floored camera index, which can be negative.
		int worldBeginIndex = (int)(tMainCam.position.y / worldChunkHeight) - 2;
        worldBeginIndex = Mathf.Min(Mathf.Max(0, worldBeginIndex), (int)(WorldHeight / worldChunkHeight));
        int worldEndIndex = Mathf.Min((worldBeginIndex + 5), (int)(WorldHeight / worldChunkHeight));
        
        if (VerticalWrap)
        {
            worldBeginIndex = Mathf.FloorToInt(tMainCam.position.y / worldChunkHeight) - 2;
            worldEndIndex = worldBeginIndex + 5;
        }

		for(int i = worldBeginIndex; i < worldEndIndex; ++i)
		{
			for(int j = 0; j < world[i].Count; ++j){
				Entity entity = world[i][j];
				// View height at the entity's depth plus a 150 margin; the deeper the entity, the
				// wider the area around the camera in which it counts as visible.
				float frustumHeight = 2 * (Mathf.Abs(tMainCam.position.z) + entity.position.z + 150) * tan;
				float frustumWidth = frustumHeight * cMainCam.aspect;
				float halfFrustumWidth = frustumWidth / 2;
				float halfFrustumHeight = frustumHeight / 2;
				
				// An entity more than half of worldWidth from the player jumps by worldWidth to
				// the opposite side, keeping a repeating band around the player; a live visual is
				// moved with it.
				if(entity.position.x < playerLeftLimit){
					entity.position.x = entity.position.x + worldWidth;
					if(entity.prefabInstance != null) {
						entity.prefabInstance.transform.position = entity.position;
					}
				}
				else if(entity.position.x > playerRightLimit){
					entity.position.x = entity.position.x - worldWidth;
					if(entity.prefabInstance != null) {
						entity.prefabInstance.transform.position = entity.position;
					}
				}
				
				bool willBeVisible = (
					entity.position.x > tMainCam.position.x - halfFrustumWidth	&&
					entity.position.x < tMainCam.position.x + halfFrustumWidth	&&
					entity.position.y > tMainCam.position.y - halfFrustumHeight &&
					entity.position.y < tMainCam.position.y + halfFrustumHeight
				);
				
				// While the entity is shown, its visual's physics is authoritative. Its state is
				// copied back so it survives pooling, and the entity moves to the chunk of its new
				// y.
				if(willBeVisible && entity.prefabInstance != null && entity.prefabInstance.GetComponent<Rigidbody>() != null)
				{
					entity.position = entity.prefabInstance.transform.position;
					entity.velocity = entity.prefabInstance.GetComponent<Rigidbody>().velocity;
					entity.angularVelocity = entity.prefabInstance.GetComponent<Rigidbody>().angularVelocity;
					entity.rotation = entity.prefabInstance.transform.rotation;
					int chunkIndex = Mathf.FloorToInt(entity.position.y / worldChunkHeight);
					List<Entity> chunk = world[chunkIndex];
					// Compares list identity; the entity leaves its old list before joining the
					// new one.
					if(!chunk.Equals(entity.worldChunk)) {
						entity.worldChunk.Remove(entity);
						entity.worldChunk = world[chunkIndex];
						world[chunkIndex].Add(entity);
					}
				}
				else if(willBeVisible && entity.prefabInstance == null)
				{
					GameObject instance = null;
                    // The shared pool is used when it holds this type, otherwise the local one.
                    Pool entityPool = ( global.Pool.IsItemAvailable(entity.type) ) ? global.Pool : pool;
                    List<GameObject> instancesToReturn = new List<GameObject>();
                    // Candidates whose EntityController reports not ready are set aside, and the
                    // search moves on. They are returned only after the loop, so the same object
                    // is not fetched again. An empty pool ends the search and removes the entity.
                    while (instance == null)
                    {
                        GameObject candidate = entityPool.Fetch(entity.type);

                        if (candidate == null)
                        {
                            entity.RemoveFromScene();
                            break;
                        }

                        EntityController ecCandidate = candidate.GetComponent<EntityController>();
                        if (ecCandidate == null)
                        {
                            instance = candidate;
                            break;
                        }
                            
                        if (ecCandidate.IsPrefabReady())
                        {
                            instance = candidate;
                        }
                        else
                        {
                            instancesToReturn.Add(candidate);
                        }
                    }
                    foreach (GameObject toReturn in instancesToReturn)
                    {
                        toReturn.GetComponent<PoolItem>().ReturnToPool();
                    }

                    // The entity was removed from its chunk list, so stepping j back keeps the
                    // next entity from being skipped.
                    if (instance == null)
                    {
                        --j;
                        continue;
                    }

                    // Restores the stored transform and motion onto the pooled object before
                    // activating it, then lets its scripts react through ActivateEntity.
                    entity.prefabInstance = instance;
                    entity.prefabInstance.transform.position = entity.position;
                    entity.prefabInstance.transform.rotation = entity.rotation;
                    entity.prefabInstance.SetActive(true);
                    if(entity.prefabInstance.GetComponent<Rigidbody>() != null) {
                        entity.prefabInstance.GetComponent<Rigidbody>().velocity = entity.velocity;
                        entity.prefabInstance.GetComponent<Rigidbody>().angularVelocity = entity.angularVelocity;
                    }
                    entity.prefabInstance.BroadcastMessage("ActivateEntity", entity, SendMessageOptions.DontRequireReceiver);
				}
				else if(!willBeVisible && entity.prefabInstance != null)
				{
					// Scripts get DeactivateEntity before the object goes back to the pool; the
					// entity keeps its last synced state for the next time it is shown.
					entity.prefabInstance.BroadcastMessage("DeactivateEntity", entity, SendMessageOptions.DontRequireReceiver);
					entity.prefabInstance.GetComponent<PoolItem>().ReturnToPool();
					entity.prefabInstance = null;
				}
			}
		}
    }
	
    #endregion
	
	
	
	/// <summary>
	/// Frees the visual first so the pooled object goes back, then drops the entity from its chunk
	/// list.
	/// </summary>
	public void RemoveEntity(Entity entity) {
		if(entity.prefabInstance != null) {
			entity.prefabInstance.GetComponent<PoolItem>().ReturnToPool();
			entity.prefabInstance = null;
		}
		entity.worldChunk.Remove(entity);
	}
    
	/// <summary>
	/// Spawns an entity at runtime only if the pool it would draw from has the prefab available.
	/// Its velocity becomes direction times 90 and it faces along direction, overriding what the
	/// constructor chose. The chunk is the floored y, so y = -50 goes to chunk -1.
	/// </summary>
	public void AddEntity(float x, float y, GameObject prefab, Vector3 direction) {
        Pool target = (global.Pool.IsItemAvailable(prefab.name)) ? global.Pool : pool;
        if (!target.IsItemAvailable(prefab.name))
        {
            return;
        }
        int prefabType = prefabTypes.IndexOf(prefab.name);
        Entity newEntity = new Entity(x, y, prefabType, this);
        List<Entity> chunk = world[Mathf.FloorToInt(y / worldChunkHeight)];
		newEntity.worldChunk = chunk;
		chunk.Add(newEntity);
		newEntity.velocity = direction * 90;
		newEntity.rotation = Quaternion.LookRotation(direction);
	}

	private void OnDrawGizmos() {
	}
}
