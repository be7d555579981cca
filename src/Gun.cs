/*
 * Fires pooled bullets from the barrel's spawn point, can also eject shell casings, and animates
 * the barrel's recoil. Awake records the barrel's rest position and recoil end point, and Start
 * adds a Pool to this object for Shoot to draw from. Update moves the state from Backward to
 * Forward and back to Ready. Shoot fires only in Ready, so the recoil time limits the fire rate.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public GunTargetingBase targeting;
    public GameObject bulletPrefab;
    public GameObject shellPrefab;
    public float shootingForce = 1000f;
    public int shootingRange = 100;
    public float bulletLifetime = 1f;
    public float backwardSpeed = 0.1f;
    public float forwardSpeed = 0.3f;
    public int bulletsPoolCount = 10;
    public string sound;

    enum State
    {
        Ready,
        Backward,
        Forward
    }
    private State state;

    private Pool pool;
    private Vector3 vBarrelReady, vBarrelBacked;
    private float barrelMove;
    private Transform tBarrel, tSpawnPoint;
    private float bulletMass;
    private Collider[] colliders;
    private Global global;

    void Awake()
    {
        tBarrel = transform.Find("Barrel");
        vBarrelReady = tBarrel.localPosition;
        Transform tBarrelBacked = transform.Find("BarrelBacked");
        // BarrelBacked only marks the recoil end point: its local position is copied, then the
        // marker object is destroyed.
        vBarrelBacked = tBarrelBacked.localPosition;
        Destroy(tBarrelBacked.gameObject);

        tSpawnPoint = transform.FindChild("Barrel/SpawnPoint");

    }
    // Use this for initialization
    void Start()
    {
        global = GameObject.Find("Global").GetComponent<Global>();
        bulletMass = bulletPrefab.GetComponent<Rigidbody>().mass;
        pool = gameObject.AddComponent<Pool>();
        // Shells get twice as many pool slots as bullets, and in Shoot twice the bullet lifetime.
        if (shellPrefab != null)
            pool.entries = new Pool.Entry[] { 
                new Pool.Entry(bulletPrefab, bulletsPoolCount),
                new Pool.Entry(shellPrefab, bulletsPoolCount*2)
            };
        else
            pool.entries = new Pool.Entry[] { 
                new Pool.Entry(bulletPrefab, bulletsPoolCount)
            };
    }

    public void IgnoreColliders(Collider[] ignoredByBullets)
    {
        colliders = ignoredByBullets;
    }

    public bool Shoot(Transform target)
    {
        // A false result means no shot: the recoil is still running or the pool has no free
        // bullet.
        if (state != State.Ready || !pool.IsItemAvailable(bulletPrefab.name))
            return false;

        state = State.Backward;

        GameObject bullet = bulletLifetime == 0f ? pool.Fetch(bulletPrefab.name) : pool.Fetch(bulletPrefab.name, bulletLifetime);
        bullet.GetComponent<GunBulletBase>().IgnoreColliders = colliders;
        bullet.transform.parent = null;
        bullet.transform.position = tSpawnPoint.position;
        bullet.transform.rotation = tSpawnPoint.rotation;
        // The parent body's speed is applied along the gun's forward axis, plus bulletMass times
        // shootingForce along the spawn direction. For example, a mass of 0.01 with the default
        // 1000 adds 10 units per second. transform.parent must carry a Rigidbody.
        bullet.GetComponent<Rigidbody>().velocity = transform.forward * transform.parent.GetComponent<Rigidbody>().velocity.magnitude + bullet.transform.forward * bulletMass * shootingForce;

        if (shellPrefab != null)
        {
            GameObject shell = pool.Fetch(shellPrefab.name, bulletLifetime * 2f);
            shell.transform.parent = null;
            shell.transform.position = transform.position;
            float random = Random.Range(0f, 1f);
            // One random r in [0,1] is added to every world axis on top of the gun's left
            // direction. For an unrotated gun with r = 0.5 this gives (-0.5, 0.5, 0.5) * 20 =
            // (-10, 10, 10).
            shell.GetComponent<Rigidbody>().velocity = (-transform.right + new Vector3(random, random, random)) * 20f;
        }

        GunHomingMissile missile = bullet.GetComponent<GunHomingMissile>();
        if (missile != null)
        {
            Transform found = targeting.GetTarget();
            // The targeting component's pick wins; the passed target is used only when GetTarget
            // returns null.
            missile.Reset(found != null ? found : target);
        }

        global.AudioMgr.PlaySound(string.IsNullOrEmpty(sound) ? "Laser001" : sound);

        return true;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == State.Backward)
        {
            // backwardSpeed and forwardSpeed act as durations in seconds, so 0.1 reaches the
            // recoil end in 0.1 s and 0.3 returns in 0.3 s. Clamping to exactly 1 here, and to 0
            // below, is what lets the equality tests change state.
            barrelMove = Mathf.Min(barrelMove + Time.deltaTime / backwardSpeed, 1f);
            tBarrel.localPosition = Vector3.Lerp(vBarrelReady, vBarrelBacked, barrelMove);
            if (barrelMove == 1f)
                state = State.Forward;
        }
        else if (state == State.Forward)
        {
            barrelMove = Mathf.Max(0f, barrelMove - Time.deltaTime / forwardSpeed);
            tBarrel.localPosition = Vector3.Lerp(vBarrelReady, vBarrelBacked, barrelMove);
            if (barrelMove == 0f)
                state = State.Ready;
        }
    }
}
