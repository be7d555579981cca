/*
 * Steps a particle system manually on each physics tick: Restart rewinds it to time zero, and
 * FixedUpdate advances it and turns emission off once start delay plus duration has passed.
 */
using UnityEngine;

public class FixedTimePs : MonoBehaviour
{
	private ParticleSystem ps;
	private bool playing;

	void Awake ()
	{
       ps = GetComponent<ParticleSystem>();
	}

	public void Restart ()
	{
        ps.Simulate(0, true, true);
		playing = true;
	}

	public void Stop ()
	{
		playing = false;
		ps.Stop();
	}

	void FixedUpdate ()
	{
		if (playing)
		{
			ps.enableEmission = ps.time < ps.startDelay + ps.duration;
            ps.Simulate(Time.fixedDeltaTime, true, false);
		}
	}
}
