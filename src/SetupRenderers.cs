/*
 * Feeds the world and light cameras' render textures into this material as _MainTex and _Detail.
 */
using UnityEngine;

public class SetupRenderers : MonoBehaviour {

	Camera worldCam;
	Camera lightCam;

	void Start () {

		worldCam = GameObject.FindWithTag ("WorldCamera").GetComponent<Camera> ();
		lightCam = GameObject.FindWithTag ("LightCamera").GetComponent<Camera> ();

	}
	
	/// <summary>
	/// Rebinding every frame picks up the textures even when the cameras create them after this
	/// Start has run.
	/// </summary>
	void Update () {
		GetComponent<Renderer> ().material.SetTexture ("_MainTex", worldCam.targetTexture);
		GetComponent<Renderer> ().material.SetTexture ("_Detail", lightCam.targetTexture);
	}
}
