using UnityEngine;

// Pooled hit effect: a pop that grows from the given scale and fades out, then goes back to the pool
[RequireComponent (typeof (PoolItem))]
public class Baam : MonoBehaviour
{
	public float duration = 0.3f;
	public float growth = 1.5f;

	private float scale = 1;
	private float time;

	public void Reset(float scale)
	{
		this.scale = scale;
		time = 0;
		Refresh();
	}

	void Update()
	{
		time += Time.deltaTime;
		if (time >= duration)
		{
			GetComponent<PoolItem>().ReturnToPool();
			return;
		}
		Refresh();
	}

	private void Refresh()
	{
		float t = time / duration;
		transform.localScale = Vector3.one * scale * Mathf.Lerp(1, growth, t);

		Material material = GetComponent<Renderer>().material;
		Color color = material.color;
		color.a = 1 - t;
		material.color = color;
	}
}
