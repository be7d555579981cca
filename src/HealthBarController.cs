/*
 * Shows a health bar whose width and colour follow a 0 to 100 value. SetHealth scales the Adjuster
 * child along x, and Update colours the Bar from the gradient and can keep the bar at a fixed
 * world rotation.
 */
using UnityEngine;

public class HealthBarController : MonoBehaviour
{
	public Gradient colors;
	[Range(0, 100)]
	public float health = 100;
	public bool faceCamera = true;
	
	Vector3 offset;
	Transform mesh;
	Transform adjuster;
	Renderer barRenderer;

	// Use this for initialization
	void Awake ()
	{
		mesh = transform.FindChild("Mesh");
		adjuster = mesh.FindChild("Adjuster");
		barRenderer = adjuster.FindChild("Bar").GetComponent<Renderer>();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Lowering the background's render queue draws it before the bar. Reading .material gives
		// this renderer its own material copy, so other bars are not touched.
		transform.FindChild("Mesh/Background").GetComponent<Renderer>().material.renderQueue--;
		SetHealth(health);
	}
	
	// Called once per frame
	void Update ()
	{
		barRenderer.material.color = colors.Evaluate(health / 100.0f);
		
		// Always face camera
		if(faceCamera)
		{
			// The rotation is a fixed world rotation looking along -Z, set whatever the parent's
			// rotation is.
			transform.rotation = Quaternion.LookRotation(Vector3.back);
		}
	}
	
	// Set current health value
	public void SetHealth(float value)
	{
		// NaN or infinite values are dropped and the previous health is kept.
		if(float.IsNaN(value) || float.IsInfinity(value))
		{
			return;
		}
		
		health = value;
		// Health 50 gives x scale 0.5, so the bar shows half its width.
		adjuster.localScale = new Vector3(health / 100.0f, 1, 1);
	}
	
	// Set offset
	public void SetOffset(Vector3 offset)
	{
		this.offset = offset;
		transform.localPosition = offset;
	}
}
