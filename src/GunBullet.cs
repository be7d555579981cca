/*
 * Pooled bullet that keeps facing the main camera in flight and starts a pooled shard effect on
 * impact, before the base class returns it to its pool.
 */
using UnityEngine;

[RequireComponent(typeof(PoolItem))]
[RequireComponent(typeof(Rigidbody))]
public class GunBullet : GunBulletBase
{
    PoolItem poolItem;
    Rigidbody rigidBody;
    Transform mainCamera;
    Pool pool;

    void OnEnable()
    {
        // The camera is re-read on every enable, so each reuse from the pool picks up the current
        // main camera.
        mainCamera = Camera.main.transform;
    }

    // Use this for initialization
    void Start()
    {
        poolItem = GetComponent<PoolItem>();
        rigidBody = GetComponent<Rigidbody>();

        pool = GameObject.FindGameObjectWithTag("Pool").GetComponent<Pool>();
    }

    void LateUpdate()
    {
        // The forward axis points at the camera and the velocity serves as the up hint, so the up
        // axis follows the direction of travel.
        transform.LookAt(mainCamera.position, rigidBody.velocity);
    }

    public Pool GetPool()
    {
        return poolItem.pool;
    }

    protected new void OnCollisionEnter(Collision collision)
    {
        // Shards come from the scene pool found by the Pool tag in Start. A null result means none
        // is free, and the effect is skipped.
        GameObject shards = pool.Fetch("BulletShards");
        if (shards != null)
        {
            shards.transform.parent = null;
            shards.transform.position = transform.position;
            shards.transform.rotation = transform.rotation;
            shards.transform.FindChild("Shards").GetComponent<ParticleSystem>().Play();
        }
        base.OnCollisionEnter(collision);
    }
}
