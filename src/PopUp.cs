/*
 * Shows a text pop-up that grows in, holds, then fades and stretches out, either at once or from a
 * queue of texts with delays; it can also count repeated hits as a combo. The lists text, showTime
 * and delay run in parallel and are added to and removed from together. comboTime is the remaining
 * show time and also acts as the busy flag, while stateTime drives the short grow-in. A listener
 * hears when a text pops, when it leaves, and when the last queued pop-up ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUp : MonoBehaviour
{
	public interface Listener {
		void OnPop(string text);
		void OnOut(string text);
		
		void OnQueuedPopUpFinished();
	}
	
	public float duration = 3;
	public bool squash;

	private float comboTime;
	private int comboCount;
	
	private Vector3 origPosition;
	private Vector3 origScale;

	private static float StateTime = 0.15f;
	private static float GrowScale = 1.35f;

	private float stateTime;
	private static float FadingTime = 0.20f;

	private Color origTextColor, origCountColor;

	private List<string> text;
	private List<float> showTime;
	private List<float> delay;
	
	private tk2dTextMesh popupText;
	
	private PopUp.Listener listener;

	void Awake() {
		text = new List<string> ();
		showTime = new List<float> ();
		delay = new List<float> ();
	}

    void Start () {
		popupText = transform.FindChild("Text").GetComponent<tk2dTextMesh>();
		
		origPosition = transform.localPosition;
		origScale = transform.localScale;
		
		origTextColor = popupText.GetComponent<tk2dTextMesh>().color;
		if (transform.FindChild("Count") != null) {
			origCountColor = transform.FindChild("Count").GetComponent<tk2dTextMesh>().color;
		}

		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

    void Update () {
		// Idle while nothing is queued and nothing is showing.
		if (text.Count == 0 && comboTime == 0) return;
		
		// The head of the queue counts down its delay only while nothing is showing; Pop reads
		// showTime[0] before the entries are removed, so the queued time is used.
		if (text.Count != 0 && comboTime == 0) {
			delay[0] = Mathf.Max (0.0f, delay[0] - Time.deltaTime);
			if (delay[0] == 0) {
				Pop(text[0]);
				text.RemoveAt(0);
				showTime.RemoveAt(0);
				delay.RemoveAt(0);
			} else {
				return;
			}
		}

		if (stateTime != 0) {
			stateTime = Mathf.Max(0.0f, stateTime - Time.deltaTime);
			// Over 0.15 s the scale grows from origScale to 1.35 times it; halfway through, it is
			// 1.175 times.
			transform.localScale = Vector3.Lerp(origScale, origScale*GrowScale, (StateTime-stateTime)*1.0f/StateTime);
		}

		if (comboTime != 0) {
			comboTime = Mathf.Max(0.0f, comboTime - Time.deltaTime);
			
			// During the last 0.2 s, fade runs from 0 to 1; for example, comboTime 0.05 gives
			// 0.75. The scale heads toward three times, or, with squash, three times as wide and
			// 0.25 high.
			if (comboTime <= FadingTime) {
				float fade = 1.0f - comboTime*(1.0f/FadingTime);
				Vector3 squashScale = squash ? new Vector3(origScale.x*3, 0.25f, 1) : origScale*3;
				transform.localScale = Vector3.Lerp(origScale*GrowScale, squashScale, fade);
				popupText.GetComponent<tk2dTextMesh>().color = Color.Lerp(origTextColor, new Color(origTextColor.r, origTextColor.g, origTextColor.b, 0.0f), fade);
				if (comboCount != 0) transform.FindChild("Count").GetComponent<tk2dTextMesh>().color = Color.Lerp(origCountColor, new Color(origCountColor.r, origCountColor.g, origCountColor.b, 0.0f), fade);
			}
			
			if (comboTime == 0) {
				if (listener != null) {
					listener.OnOut(popupText.GetComponent<tk2dTextMesh>().text);
					// The queue-finished call comes only when this pop-up was the last one
					// waiting.
					if (text.Count == 0) listener.OnQueuedPopUpFinished();
				}
				
				Clear();
			}
		}
    }
	
	public void SetListener(PopUp.Listener listener) {
		this.listener = listener;
	}

	public PopUp.Listener GetListener() {
		return listener;
	}

	public int IncreaseCombo() {		
		// Visuals are reset unless comboTime still equals duration, which holds only when no time
		// has passed since it was last set.
		if (comboTime != duration) {
			for(int i = 0; i < transform.childCount; i++){
				transform.GetChild(i).gameObject.SetActive(true);
			}
			popupText.GetComponent<tk2dTextMesh>().color = origTextColor;
			// IncreaseCombo needs a Count child; Start tolerates a missing one, but this does not.
			transform.FindChild("Count").GetComponent<tk2dTextMesh>().color = origCountColor;
			transform.localPosition = origPosition;
			transform.localScale = origScale;
		}

		comboTime = duration;
		comboCount++;
		transform.FindChild("Count").GetComponent<tk2dTextMesh>().text = "x"+comboCount;
		// Random tilt of -15 to 14 degrees from the integer Range overload.
		transform.localRotation = Quaternion.AngleAxis(Random.Range(-15,15), Vector3.back);
		stateTime = StateTime;
		
		return comboCount;
	}
	
	public void QueuedPopUp(string text) {
		QueuedPopUp(text, 0.0f);
	}

	public void QueuedPopUp(string text, float delay) {
		this.delay.Add(delay);
		this.text.Add(text);
		// Show time is taken from Duration when the text is queued, so later Duration changes do
		// not affect it.
		this.showTime.Add(Duration);
	}

	public void SetOrigPosition(Vector3 position) {
		origPosition = position;
	}

	public void SetOrigScale(Vector3 scale) {
		origScale = scale;
	}

	public void Pop(string text) {		
		if (comboTime != duration) {
			if (listener != null) listener.OnPop(text);

			transform.localPosition = origPosition;
			popupText.gameObject.SetActive(true);
			popupText.text = text;
			popupText.color = origTextColor;
		}

		// Queued items use their stored time; a direct call with an empty queue uses Duration.
		comboTime = showTime.Count != 0 ? showTime[0] : Duration;
		stateTime = StateTime;
	}
	
	public void Clear() {
		comboCount = 0;

		transform.localScale = origScale;
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void ClearQueue (){
		text.Clear();
		showTime.Clear();
		delay.Clear();
	}
	
	public bool IsAvailable() {
		// Free only when nothing is growing, showing or waiting in the queue.
		return stateTime == 0 && comboTime == 0 && text.Count == 0;
	}
	
	public float Duration{ 
		set {
			duration = value;
		}
		
		get { 
			return duration;
		}
	}
}
