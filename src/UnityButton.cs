/*
 * Animates a button's scale on hover. Entering grows it from scaleDown to scaleUp and plays a
 * sound, and leaving settles it from scaleUp back to normal size, each over 0.15 s. If the object
 * has an Animator, its Selected flag is used instead, and blocked stops the scale animation.
 */
using UnityEngine;

public class UnityButton : MonoBehaviour
{
	enum State
	{
		PositioningDown,
		PositioningUp,
		PositioningBase,
	}
	
	State state = State.PositioningBase;
	public bool blocked;
	public Transform button;

	static float AnimationTime = 0.15f;
	/// <summary>
	/// -1 means no animation is running.
	/// </summary>
	float animationTime = -1;
	public float scaleDown = 0.8f;
	public float scaleUp = 1.2f;
	public string soundOnEnter = "Click";
	
	void Start ()
	{
		if (button == null) {
			button = transform;
		}
	}
	
	void Update ()
	{
		
		if (animationTime == -1) {
			return;
		}
		
		// t falls from 1 to 0 as animationTime counts down, so each Lerp moves from its second
		// argument toward its first. With the default 0.8 and 1.2, the scale is 1.0 halfway
		// through PositioningUp.
		float t = animationTime * 1f / AnimationTime;
		
		switch (state) {
		case State.PositioningDown: 
			button.localScale = Vector3.Lerp (Vector3.one * scaleDown, Vector3.one, t);
			if (animationTime == 0) {
				animationTime = -1;
			}
			break;
		case State.PositioningUp:
			button.localScale = Vector3.Lerp (Vector3.one * scaleUp, Vector3.one * scaleDown, t);
			if (animationTime == 0) {
				animationTime = -1;
			}
			break;
		case State.PositioningBase:
			button.localScale = Vector3.Lerp (Vector3.one, Vector3.one * scaleUp, t);
			if (animationTime == 0) {
				animationTime = -1;
			}
			break;
		default:
			break;
		}
		
		animationTime = Mathf.Max (0, animationTime - Time.deltaTime);
	}
	
	public void OnHoverEnter ()
	{
		
		Animator anim = GetComponent<Animator> ();
		
		// The Animator check comes before blocked, so a button with an Animator still reacts to
		// hover while blocked.
		if(anim) {
			anim.SetBool ("Selected", true);
			return;
		}
		
		if (blocked) {
			return;
		}

		if (!string.IsNullOrEmpty (soundOnEnter)) {
			GameObject.Find ("Global").GetComponent<Global> ().AudioMgr.PlaySound (soundOnEnter);
		}
		
		animationTime = AnimationTime;
		state = State.PositioningUp;
	}
	
	public void OnHoverExit ()
	{
		
		Animator anim = GetComponent<Animator> ();
		if(anim) {
			anim.SetBool ("Selected", false);
			return;
		}
		
		
		if (blocked) {
			return;
		}
		
		animationTime = AnimationTime;
		state = State.PositioningBase;
	}
}
