/*
 * Turns a platform about the world up axis, either by a manual spin that decays over time or by
 * easing toward a rotation that brings a selected part round to face the camera. It plays a clank
 * sound for every 15 degrees of turn.
 */
using UnityEngine;

public class PlatformBase : MonoBehaviour {
	
	private Global global;
	private Transform selection;
	private float angle;
	
	private Quaternion targetRotation;
	private float rotateFactor, rotateClank;

    void Start () {
		global = GameObject.Find("/Global").GetComponent<Global>();
	}
	
	void Update () {	
		
		Quaternion currentRotation = transform.rotation;
		
		// A manual spin takes priority; Rotate clears targetRotation to identity, which here means
		// "no target".
		if (rotateFactor != 0.0f) {
			// Each frame keeps about (1 - deltaTime) of the spin, so at 60 fps the per-frame
			// degrees shrink by roughly 1.7% each frame.
			rotateFactor = Mathf.Lerp(rotateFactor, 0.0f, Time.deltaTime);
			currentRotation = transform.rotation*Quaternion.AngleAxis(rotateFactor, Vector3.up);
		} else if (targetRotation != Quaternion.identity) {
			currentRotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
		}
		
		// Sums the signed change in yaw; once it passes 15 degrees either way, it resets and
		// clanks.
		rotateClank += Mathf.DeltaAngle(transform.rotation.eulerAngles.y, currentRotation.eulerAngles.y);
		if (Mathf.Abs(rotateClank) > 15.0f) {
			rotateClank = 0.0f;
			global.AudioMgr.PlaySound("Clank2");	
		}
		
		transform.rotation = currentRotation;
	}
	
	public PartUpgrade Selection{ set { 
			if (value != null) {
				selection = value.transform;
				rotateFactor = 0.0f;
		
				Vector3 cameraForward = -Camera.main.transform.forward;
				Vector3 partForward = new Vector3(selection.forward.x, 0.0f, selection.forward.z).normalized;
				// Signed angle between the direction toward the camera and the part's flattened
				// forward; the sign comes from whether their cross product points down.
				angle = Vector3.Angle(cameraForward, partForward)*Mathf.Sign(Vector3.Dot(-Vector3.up, Vector3.Cross(cameraForward, partForward)));
				targetRotation = transform.rotation*Quaternion.AngleAxis(angle, Vector3.up);
			} else {
				selection = null;
			}
		} 
	}
	
	public void Rotate(float rotateFactor) {
		this.rotateFactor = rotateFactor;
		targetRotation = Quaternion.identity;
	}
}
