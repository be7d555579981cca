/*
 * Holds a target by means of a child trigger sphere placed on the "TargetingSystem" layer. Trigger
 * events fill and clear the target, and Aimed is true while one is held.
 */
using UnityEngine;

public class GunTargetingSphere : GunTargetingBase
{
	public float diameter;
	
	private Collider target;
	
	// Use this for initialization
	void Awake ()
	{
		GameObject go = new GameObject("TargetingSphere");
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.isTrigger = true;
		// The radius is taken from diameter only once, in Awake, and the gizmo below draws that
		// same value as its radius.
		c.radius = diameter;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.layer = LayerMask.NameToLayer("TargetingSystem");
	}
	
	public override bool Aimed()
	{
		return target != null;
	}
	
	public override void SetTarget(Collider newTarget)
	{
		target = newTarget;
	}
	
	public override Transform GetTarget()
	{
		return (target != null) ? target.transform : null;
	}
	
	public override float GetAngleToTarget(Transform target)
	{
		Vector3 direction = target.position - transform.position;
		return Vector3.Angle(transform.forward, direction.normalized);
	}
	
	// Called to draw gizmo.
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, diameter);
	}
	
	// Called when collider enters.
	void OnTriggerEnter(Collider other)
	{
		// The newest collider to enter replaces any current target.
		target = other;
	}
	
	// Called when collider leaves.
	void OnTriggerExit(Collider other)
	{
		// Exits by other colliders are ignored, so only the held target's leaving clears it.
		if (other == target)
			target = null;
	}
}
