/*
 * Makes a pooled coin blink. While the pool item's time is below FlickStartTime, the child mesh
 * toggles every FlickPace seconds; otherwise the mesh is forced visible. ActivateEntity switches
 * the component off, and EntityController switches it back on for coins it bursts out.
 */
using UnityEngine;

public class CoinFlickering : MonoBehaviour {
	private static float FlickPace = 0.05f;
	private static float FlickStartTime = 2.0f;

	private PoolItem poolItem;
	private GameObject meshFilter;
	private float t = FlickPace;

	private void ActivateEntity(BuildScene.Entity entity) {
		GetComponent<CoinFlickering>().enabled = false;
	}

	private void OnPoolItemInitialized(Pool pool) {
		poolItem = GetComponent<PoolItem>();
		meshFilter = GetComponentInChildren<MeshFilter>().gameObject;
	}	

	private void Update() {
		// Does nothing until OnPoolItemInitialized has cached the pool item and the mesh object.
		if (poolItem == null) {
			return;
		}
		if (poolItem.time < FlickStartTime) {
			t -= Time.deltaTime;
			if (t < 0.0f) {
				meshFilter.SetActive(!meshFilter.activeSelf);
				t = FlickPace;
			}
		} else {
			if (!meshFilter.activeSelf) {
				meshFilter.SetActive(true);
			}
		}
	} 
}
