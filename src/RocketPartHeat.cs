/*
 * Fades a heat glow on the part in and out. Heat builds while rocket moves faster than speedScope.max
 * and nearly along its own up axis, and it drains otherwise.
 */
using UnityEngine;

public class RocketPartHeat : RocketPartBase
{

	float heat;
	Color origColor;

	void Start ()
	{

		Destroy (GetComponent<Collider> ());
		gameObject.layer = LayerMask.NameToLayer ("TransparentFX");
		GetComponent<Renderer> ().material = Resources.Load<Material> ("Materials/Heat");

		origColor = GetComponent<Renderer> ().material.color;
		GetComponent<Renderer> ().material.color = new Color (origColor.r, origColor.g, origColor.b, 0);
	}

	void Update ()
	{

		// pause ignore
		if (Time.deltaTime == 0) {
			return;
		}

		bool highSpeed = rocket.GetComponent<Rigidbody> ().velocity.magnitude > rocket.speedScope.max;
		// A dot product above 0.8 means the velocity is within roughly 37 degrees of the up axis.
		bool straightMove = Vector3.Dot (rocket.GetComponent<Rigidbody> ().velocity.normalized, rocket.transform.up) > 0.8f;

		if (highSpeed && straightMove) {
			// Rising at 0.1 per second to the 0.5 cap takes 5 s; draining at 0.3 per second
			// empties it in under 2 s.
			heat = Mathf.Min (heat + 0.1f * Time.deltaTime, 0.5f);
		} else {
			heat = Mathf.Max (0, heat - 0.3f * Time.deltaTime);
		}

		if (heat != 0) {
			Color color = origColor;
			// Above 0.4 heat, the alpha and green channels flicker randomly.
			color.a = heat + (heat > 0.4f ? Random.Range (0, 0.4f) : 0);
			color.g = origColor.g + (heat > 0.4f ? Random.Range (0, 0.3f) : 0);
			GetComponent<Renderer> ().material.color = color;
		}
	}

	/// <summary>
	/// The override is empty, so the glow takes no damage.
	/// </summary>
	public override void Damage (float amount)
	{
	}
}
