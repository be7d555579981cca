/*
 * Raises the background as the camera climbs; with the camera halfway up the world it sits at y
 * 1000.
 */
using UnityEngine;

public class CameraBackgroundController : MonoBehaviour
{
	private CameraController mainCamera;
	public GameObject background;


	void Awake() {
		mainCamera = Camera.main.GetComponent<CameraController>();
	}
	
	// Update is called once per frame
	void Update()
	{
		float distFactor = mainCamera.GetDistanceInRelationToWorld();
		transform.position = Vector3.up * distFactor * 2000;
	}
}
