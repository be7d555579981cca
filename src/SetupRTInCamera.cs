/*
 * Points this camera at a temporary render texture of full or half screen size, with a 24-bit
 * depth buffer only when depthBuffer is set, and hands the texture back when destroyed.
 */
using UnityEngine;

public class SetupRTInCamera : MonoBehaviour {
	
	public bool depthBuffer;
	public bool halfScreen;

	void Start () {
		// Integer halving truncates, so a width of 1081 becomes 540.
		int width = halfScreen? Screen.width / 2 : Screen.width;
		int height = halfScreen? Screen.height / 2 : Screen.height;
		GetComponent<Camera> ().targetTexture = RenderTexture.GetTemporary (width, height, 
		                                                                    depthBuffer? 24 : 0);
		// Point filtering samples single texels without blending their neighbours.
		GetComponent<Camera> ().targetTexture.filterMode = FilterMode.Point;
	}

	void OnDestroy () {
		RenderTexture.ReleaseTemporary (GetComponent<Camera> ().targetTexture);
	}
}
