/*
 * Finds targets by casting a ray from the barrel's spawn point along its forward axis, remembering
 * the last collider hit so that GetTarget and SetTarget share it.
 */
using UnityEngine;

public class GunTargetingRaycast : GunTargetingBase
{
	public float shootingRange;
	
	private Collider lastTarget;
	private Transform tSpawnPoint;
	
	// Use this for initialization
	void Awake ()
	{
		tSpawnPoint = transform.FindChild("Barrel/SpawnPoint");
	}
	
	public override bool Aimed()
	{
		int mask = LayerMask.NameToLayer("RocketItemCollider");
		
		RaycastHit hit;
		// Only the "RocketItemCollider" layer is tested, up to shootingRange. A miss leaves
		// lastTarget as it was, so GetTarget can still return an earlier hit.
		bool isHit = Physics.Raycast(tSpawnPoint.position, tSpawnPoint.forward, out hit, shootingRange, 1 << mask);
		if(isHit)
		{
			lastTarget = hit.collider;
		}
		
		return isHit;
	}
	
	public override void SetTarget(Collider newTarget)
	{
		lastTarget = newTarget;
	}
	
	public override Transform GetTarget()
	{
		return (lastTarget != null) ? lastTarget.transform : null;
	}
	
	public override float GetAngleToTarget(Transform target)
	{
		Vector3 direction = target.position - tSpawnPoint.position;
		return Vector3.Angle(tSpawnPoint.forward, direction);
	}
}
