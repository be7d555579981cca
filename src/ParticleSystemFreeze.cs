/*
 * Fast-forwards a particle system by pauseTime seconds when it starts, optionally picking that
 * time at random, then either lets it play on or leaves it frozen at that moment.
 */
using UnityEngine;

public class ParticleSystemFreeze : MonoBehaviour {
	
	public bool emit = false;
	public bool randomValue = false;

	public TwoValues randomFromTo = new TwoValues();
	public float pauseTime = 1.0f;

    void Start () {
		Perform(true);
	}

	public void Perform(bool enabled) {
		if (!enabled) {
			GetComponent<ParticleSystem>().Stop();
			return;
		}
		
		if (randomValue) pauseTime = Random.Range(randomFromTo.first, randomFromTo.second);
		GetComponent<ParticleSystem>().Simulate(pauseTime, true, true);
		
		if (emit) GetComponent<ParticleSystem>().Play();
	}
	
	public bool RandomValue{ set{
				// The integer Range overload gives 100..199, so true sets a range from 0 up to
				// that value.
				randomFromTo = value ? new TwoValues(0.0f, Random.Range(100, 200)) : new TwoValues();
			}
	}
}
