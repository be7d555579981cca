/*
 * Each frame tints this renderer's material grey by the main camera's fade factor, so 0 gives
 * black and 1 gives white.
 */
using UnityEngine;

public class SetForegroundColor : MonoBehaviour {
	
	GameObject mainCam;

	void Awake () {
		mainCam = GameObject.Find ("CameraMain");	
	}
	
	void Update () {
		float fadeFactor = mainCam.GetComponent<CameraController> ().GetFadeFactor ();
		GetComponent<Renderer> ().material.color = new Color (fadeFactor, fadeFactor, fadeFactor);
	}
}
