/*
 * Makes this object's camera render into cameraSource's target texture.
 */
using UnityEngine;

public class CameraAttachTargetTexture : MonoBehaviour
{
	public Camera cameraSource;
	// Use this for initialization
	void Start ()
	{
		GetComponent<Camera>().targetTexture = cameraSource.targetTexture;
	}
}
