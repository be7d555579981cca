/*
 * Sets the contract every gun targeting mode meets: report whether a target is held, set or read
 * that target, and measure the angle to it.
 */
using UnityEngine;

public abstract class GunTargetingBase : MonoBehaviour
{
	public abstract bool Aimed();
	public abstract void SetTarget(Collider newTarget);
	public abstract Transform GetTarget();
	public abstract float GetAngleToTarget(Transform target);
}
