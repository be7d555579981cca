using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class GunShell : MonoBehaviour
{
	public float gravityMultiplier = 5;
	
	private Vector3 force;
	
	// Use this for initialization
	void Start ()
	{
		force = Physics.gravity * gravityMultiplier * GetComponent<Rigidbody>().mass;
	}
	
	// Called at fixed interval
	void FixedUpdate()
	{
		GetComponent<Rigidbody>().AddForce(force);
	}
}
