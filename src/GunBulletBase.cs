/*
 * Base for pooled projectiles. It turns off collisions with a given set of colliders while in
 * flight, and on its first collision restores them and hands itself back through its PoolItem.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(PoolItem))]
public class GunBulletBase : MonoBehaviour
{
    Collider[] ignoreColliders;

    protected void OnCollisionEnter(Collision collision)
    {
        if (ignoreColliders != null)
            RevertIgnoreCollisions();

        GetComponent<PoolItem>().ReturnToPool();
    }

    public Collider[] IgnoreColliders
    {
        set
        {
            // The value must be non-null: every collider in it gets an ignore pair with this
            // object's collider.
            ignoreColliders = value;
            foreach (Collider collider in ignoreColliders)
                Physics.IgnoreCollision(collider, GetComponent<Collider>(), true);
        }
        get { return ignoreColliders; }
    }

    void RevertIgnoreCollisions()
    {
        // Each pair is undone with this collider, the other collider and that collider's parent
        // object all active, and each flag is then set back as it was. Every ignored collider
        // needs a parent transform.
        bool disableMyCollider = !GetComponent<Collider>().enabled;
        if (disableMyCollider)
            GetComponent<Collider>().enabled = true;

        foreach (Collider collider in ignoreColliders)
        {
            GameObject go = collider.transform.parent.gameObject;
            bool disableTheirPart = !go.activeSelf;
            if (disableTheirPart)
                go.SetActive(true);

            bool disableTheirCollider = !collider.enabled;
            if (disableTheirCollider)
                collider.enabled = true;

            Physics.IgnoreCollision(collider, GetComponent<Collider>(), false);

            if (disableTheirCollider)
                collider.enabled = false;

            if (disableTheirPart)
                go.SetActive(false);
        }

        // Cleared so a later collision on this instance skips the revert.
        ignoreColliders = null;

        if (disableMyCollider)
            GetComponent<Collider>().enabled = false;
    }
}
