/*
 * Pulls pickups toward the rocket while they are inside its sphere trigger, with a strength for
 * each item looked up by object name. Ammo, nitro and fuel pickups are left alone when rocket reports
 * them unavailable, and Enable or Disable turn the pull on and off.
 */
using UnityEngine;
using System.Collections.Generic;

public class RocketPartMagnet : RocketPartBase
{

	[System.Serializable]
	public class Entry
	{
		public GameObject item;
		public float force;

		public Entry (GameObject item, float force)
		{
			this.item = item;
			this.force = force;
		}
	}

	public Entry[] entries;

	bool pulling;
	SphereCollider sphereCollider;
	Dictionary<string, float> multipliers;

	new void Awake ()
	{

		base.Awake ();

		pulling = true;
		sphereCollider = GetComponent<SphereCollider> ();

		multipliers = new Dictionary<string, float> ();
		for (int i = 0; i < entries.Length; ++i) {
			// The keys are prefab names, so every entry needs a distinct item name; Dictionary.Add
			// throws on a duplicate.
			multipliers.Add (entries [i].item.name, entries [i].force);
		}
	}

	void OnTriggerStay (Collider other)
	{

		if (!pulling) {
			return;
		}

		if (
			(string.Equals(other.name, "AmmoBox") && !rocket.IsAmmoAvailable())
			|| (string.Equals(other.name, "Nitro") && !rocket.IsNitroAvailable())
			|| (string.Equals(other.name, "Fuel") && !rocket.IsFuelAvailable())
			) {
						return;
				}


		Vector3 r = transform.position - other.transform.position;
		// The force falls off linearly, from full at the centre to zero at the sphere's edge;
		// radius 10 and distance 4 give k = 0.6.
		float k = 1 - Mathf.Min (r.magnitude / sphereCollider.radius, 1);
		// The collider's name must be a key in multipliers, or the lookup throws.
		float force = k * multipliers [other.name]; 
		other.GetComponent<Rigidbody> 	().AddForce (r.normalized * force * Time.deltaTime, ForceMode.Impulse);
	}

	public void Enable ()
	{
		pulling = true;
	}

	public void Disable ()
	{
		pulling = false;
	}
}
