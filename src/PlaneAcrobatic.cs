/*
 * Spins a rigidbody about its own forward axis, adding a little more spin every physics step.
 */
using UnityEngine;

public class PlaneAcrobatic : MonoBehaviour {
	void Awake () {
		GetComponent<Rigidbody>().angularVelocity = transform.forward;
	}
	
	void FixedUpdate () {
		GetComponent<Rigidbody>().AddTorque(transform.forward*0.02f, ForceMode.VelocityChange);
	}
	
}
