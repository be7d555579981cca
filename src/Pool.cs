/*
 * Keeps inactive instances of each prefab, keyed by prefab name and parented under this object.
 * Fetch activates the first free instance and records it as outside the pool. The PoolItem on each
 * instance sends it back through Return, either by timer or on request. Recollect pulls back
 * everything still outside. Instances are renamed to their prefab's name because Return finds the
 * list by item.name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
	[Serializable]
	public class Entry
	{
		public GameObject prefab;
		public int size;

		public Entry(GameObject prefab, int size)
		{
			this.prefab = prefab;
			this.size = size;
		}
	}

	public Entry[] entries;
	
	private Dictionary<string, List<GameObject>> pool;
	private List<GameObject> outsidePool;

	private void Start()
	{
		Initialize();
	}

	public void Initialize()
	{
        // Start, CreatePool and the Global accessor all call this, so it builds the dictionaries
        // only once.
        if (pool != null)
        {
            return;
        }
		pool = new Dictionary<string, List<GameObject>>();
		outsidePool = new List<GameObject>();

		if (entries != null)
		{
			for (int i = 0; i < entries.Length; i++)
			{
				CreatePool(entries[i].prefab, entries[i].size);
			}
		}
	}

	public void CreatePool(GameObject prefab, int count)
	{
		Initialize();

		List<GameObject> instances = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			GameObject instance = Instantiate<GameObject>(prefab);
			// Instantiate adds "(Clone)" to the name. Resetting it lets Return look up the right
			// list by name.
			instance.name = prefab.name;

			PoolItem item = instance.GetComponent<PoolItem>();
			if (item == null)
			{
				item = instance.AddComponent<PoolItem>();
			}

			item.pool = this;
			// A time of -1 means the item is not returned to the pool automatically.
			item.time = -1;

			instance.transform.parent = transform;

			// Lets components on the instance run setup; objects with no receiver are fine.
			instance.SendMessage("OnPoolItemInitialized", this, SendMessageOptions.DontRequireReceiver);

			instance.SetActive(false);

			instances.Add(instance);
		}
		// Dictionary.Add throws if the name is already a key, so prefab names must be unique
		// across CreatePool calls.
		pool.Add(prefab.name, instances);

		// When called from Initialize the entry already exists, so AddEntry returns at the name
		// match.
		AddEntry(prefab, count);
	}

	private void AddEntry(GameObject prefab, int count)
	{
		if (entries == null)
		{
			entries = new Entry[] { new Entry(prefab, count) };
		}
		else
		{
			// Entry with prefab already exists
			for (int i = 0; i < entries.Length; i++)
			{
				if (string.Equals(entries[i].prefab.name, prefab.name))
				{
					return;
				}
			}

			// Add new entry To entries
			Entry[] newEntries = new Entry[entries.Length + 1];
			for (int i = 0; i < entries.Length; i++)
			{
				newEntries[i] = entries[i];
			}
			newEntries[entries.Length] = new Entry(prefab, count);

			entries = newEntries;
		}
	}

	/// <summary>
	/// Unlike Fetch(name), these do not check for null: an unknown or empty pool makes GetComponent
	/// throw a NullReferenceException.
	/// </summary>
	public T Fetch<T>(string name)
	{
		GameObject instance = Fetch(name);
		return instance.GetComponent<T>();
	}	
	public T Fetch<T>(string name, float returnTime)
	{
		GameObject instance = Fetch(name, returnTime);
		return instance.GetComponent<T>();
	}

	public GameObject Fetch(string name)
	{	
		// The pool never grows; an unknown name or an exhausted list returns null.
		if (!pool.ContainsKey(name))
		{
			return null;
		}

		List<GameObject> instances = pool[name];
		if (instances.Count == 0)
		{
			return null;
		}
		// Hands out instances in order from the front of the list.
		GameObject instance = instances[0];
		instances.RemoveAt(0); 

		outsidePool.Add(instance);

		instance.SetActive(true);
		return instance;
	}

	public GameObject Fetch(string name, float returnTime)
	{
		GameObject instance = Fetch(name);

		// Bullet pool has runing out of bullets in their reload period,
		// so they will not have a disabled bullet object.
		if (instance == null)
		{
			return null;
		}

		instance.GetComponent<PoolItem>().time = returnTime;
		return instance;
	}

	public void Recollect()
	{
		// Each ReturnToPool call reaches Return, which removes the item from outsidePool, so the
		// list shrinks on every pass.
		while (outsidePool.Count != 0)
		{
			outsidePool[0].GetComponent<PoolItem>().ReturnToPool();
		}
	}

	public void Return(GameObject item)
	{
		pool[item.name].Add(item);
		outsidePool.Remove(item);
	}

	public bool IsItemAvailable(string name)
	{
		return pool.ContainsKey(name) && pool[name].Count != 0;
	}

	public GameObject Peek(string name)
	{
		return IsItemAvailable(name) ? pool[name][0] : null;
	}

	public bool IsInitialised
	{
		get { return pool != null; }
	}
}
