/*
 * Turns fog off only while this camera renders, restoring the previous setting afterwards.
 */
using UnityEngine;

public class CameraDisableFog : MonoBehaviour{
	private bool revertFogState;
	
	void OnPreRender() {
		revertFogState = RenderSettings.fog;
		RenderSettings.fog = false;
	}
	
	void OnPostRender() {
		RenderSettings.fog = revertFogState;
	}
}
