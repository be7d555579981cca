/*
 * Attached to every pooled instance. While time is not -1 it counts down each frame and returns
 * the item at zero. For example, Fetch(name, 2f) sends it back after about two seconds.
 * ReturnToPool notifies the listener, then deactivates the item, reparents it and calls
 * Pool.Return.
 */
using UnityEngine;

public class PoolItem : MonoBehaviour
{
	[System.NonSerialized]
	public Pool pool;
	
	private Listener listener;
	[System.NonSerialized]
	public float time = -1;

	public void SetListener(Listener listener)
	{
		this.listener = listener;
	}

	private void Update ()
	{
		if (time == -1)
		{
			return;
		}
		time -= Time.deltaTime;

		if (time <= 0)
		{
			ReturnToPool();
		}
	}

	public void ReturnToPool()
	{		
		if (listener != null)
		{
			listener.OnReturnToPool();
		}

		// Reset to -1 so a later plain Fetch does not bring an old countdown with it.
		time = -1;
		gameObject.SetActive(false);
		gameObject.transform.parent = pool.transform;
		pool.Return(gameObject);
	}

	public interface Listener
	{
		void OnReturnToPool();
	}
}
