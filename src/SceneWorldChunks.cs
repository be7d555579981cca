/*
 * Keeps the world's chunks in a ring so the player stays near the middle of a vertically wrapping
 * world. Update maps the player's height to a chunk index. Whenever that index drifts from the
 * middle chunk, the end chunk is moved to the other side and its entities shift by a full world
 * height. arrayHelper mirrors the linked list so the indexer can read chunks by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneWorldChunks
{

	BuildScene scene;
	LinkedList<List<BuildScene.Entity>> chunks;
	/// <summary>
	/// World index of the lowest chunk; it goes up or down by one with every move.
	/// </summary>
	public int bottomIdx;
	List<BuildScene.Entity>[] arrayHelper;

	public SceneWorldChunks (BuildScene scene, int count)
	{
		this.scene = scene;

		chunks = new LinkedList<List<BuildScene.Entity>> ();
		bottomIdx = 0;

		for (int i = bottomIdx; i < bottomIdx + count; ++i) {
			chunks.AddLast (new List<BuildScene.Entity> ());
		}

		arrayHelper = new List<BuildScene.Entity>[chunks.Count];
		chunks.CopyTo (arrayHelper, 0);
	}

	public List<BuildScene.Entity> this [int idx] {
		get {
			// Converts a world chunk index into an array position; bottomIdx 3 and idx 5 give slot
			// 2.
			idx = Mathf.Abs (idx - bottomIdx);
			return arrayHelper [idx];
		}

		set {
			chunks.Find (this [idx]).Value = value;
			chunks.CopyTo (arrayHelper, 0);
		}
	}

	public int Length {
		get {
			return chunks.Count;
		}
	}

	public void Update ()
	{

		if (!BuildScene.VerticalWrap) {
			return;
		}

		float playerY = GameObject.FindGameObjectWithTag ("Player").transform.position.y;
		int chunkIdx = Mathf.FloorToInt (playerY / scene.worldChunkHeight);
		// With 4 chunks and bottomIdx 0, the middle is chunk 1. A player in chunk 3 gives diff 2,
		// so two chunks move to the top and bottomIdx ends at 2.
		int middleChunkIdx = (int)(chunks.Count * 0.5f + bottomIdx) - 1;
		int diff = chunkIdx - middleChunkIdx;

		if (diff == 0) {
			return;
		}

		while (diff > 0) {
			MoveChunkToTheTop ();
			diff--;
		}

		while (diff < 0) {
			MoveChunkToTheBottom ();
			diff++;
		}

	}

	void MoveChunkToTheTop ()
	{
		LinkedListNode<List<BuildScene.Entity>> first = chunks.First;
		chunks.RemoveFirst ();
		chunks.AddLast (first);
		// The array copy must be refreshed after each relink, or the indexer returns stale chunks.
		chunks.CopyTo (arrayHelper, 0);
		bottomIdx++;

		foreach (BuildScene.Entity entity in first.Value) {
			entity.position.y += BuildScene.WorldHeight;
			if (entity.prefabInstance != null) {
				entity.prefabInstance.transform.position = entity.position;
			}
		}
	}

	void MoveChunkToTheBottom ()
	{
		LinkedListNode<List<BuildScene.Entity>> last = chunks.Last;
		chunks.RemoveLast ();
		chunks.AddFirst (last);
		chunks.CopyTo (arrayHelper, 0);
		bottomIdx--;

		foreach (BuildScene.Entity entity in last.Value) {
			entity.position.y -= BuildScene.WorldHeight;
			if (entity.prefabInstance != null) {
				entity.prefabInstance.transform.position = entity.position;
			}
		}
	}
}
