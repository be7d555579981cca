/*
 * Animates a radar antenna: the dish rocks back and forth following a cosine of slowly advancing
 * time, and a wave child blinks on and off every two seconds while turning to face the camera.
 */
using UnityEngine;

public class RadarAntennaController : MonoBehaviour {
	
	Transform dish, wave;
	float time, multiplier;
	float waveTime;
	
	Global global;

	// Use this for initialization
	void Start () {
		global = GameObject.Find("/Global").GetComponent<Global>();
		// A random first delay of 1 to 2 seconds keeps several antennas from blinking in step.
		waveTime = Random.Range(1.0f, 2.0f);
		multiplier = Random.Range(0.02f, 0.08f);
		dish = transform.FindChild("Mesh/Dish").transform;
		wave = dish.FindChild("Wave").transform;
		// Lowering the renderQueue by one draws the wave before others in the same queue; reading
		// material gives this renderer its own copy.
		wave.GetComponent<Renderer>().material.renderQueue--;
	}
	
	// Update is called once per frame
	void Update () {
		// Frozen while time is paused.
		if (Time.deltaTime == 0) return;
		
		time += Time.deltaTime*multiplier;
		// Rotates by a small step each frame, so the dish swings back and forth as the cosine
		// changes sign.
		dish.Rotate(Vector3.forward, global.Utils.Cos(time)*0.05f);
		
		waveTime -= Time.deltaTime;
		if (waveTime <= 0) {
			wave.GetComponent<Renderer>().enabled = !wave.GetComponent<Renderer>().enabled;
			waveTime = 2.0f;
		}
		wave.LookAt(Camera.main.transform.position, dish.up);
	}
}
