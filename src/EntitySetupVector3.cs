/*
 * Launches an object along its forward axis, turned by a random yaw within ±angle around its up
 * axis, at forwardForce speed. Setup writes this into an entity record, while Start applies it to
 * the object's own Rigidbody.
 */
using UnityEngine;

public class EntitySetupVector3 : EntitySetup
{
	public float forwardForce;
	public float angle;

	public override void Setup (BuildScene.Entity entity)
	{
		Quaternion quat = Quaternion.AngleAxis(Random.Range(-angle, angle), this.transform.up);
		entity.velocity = quat * this.transform.forward * this.forwardForce;
		entity.angularVelocity = Vector3.zero;
		entity.rotation = quat * this.transform.rotation;
	}

	void Start ()
	{
		Quaternion quat = Quaternion.AngleAxis(Random.Range(-angle, angle), this.transform.up);
		GetComponent<Rigidbody>().velocity = quat * this.transform.forward * this.forwardForce;
		transform.rotation *= quat;
	}
}
