/*
 * Counts elapsed run time while timing is on and shows it on the child Text mesh. StartTiming resumes
 * the count without resetting the total.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{

	float time;
	bool timing;
	tk2dTextMesh text;
	
	void Start ()
	{
		text = transform.FindChild ("Text").GetComponent<tk2dTextMesh> ();
		StopTiming ();
	}
	
	void Update ()
	{
		if (timing) {
			time += Time.deltaTime;
			text.text = Utils.TimeToString (time);
		}
	}

	public void StartTiming() {
		timing = true;
		text.gameObject.SetActive (true);
	}

	public void StopTiming() {
		timing = false;
		text.gameObject.SetActive (false);
	}

	public float GetTime() {
		return time;
	}

	public long GetLongTime() {
		// Returns milliseconds, truncated; 12.3456 s gives 12345.
		return (long)(time * 1000);
	}
}
