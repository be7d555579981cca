/*
 * Tints the hangar wall and lamp materials to follow this object's looping light animation while
 * it plays, and puts back their original colours once it stops or the application quits. TurnOn
 * starts the animation and a looped "Siren" sound through the Global object's AudioMgr, and
 * TurnOff stops both. Start must run first, since it caches the components, materials and original
 * colours.
 */
using UnityEngine;

public class UpgradeLight : MonoBehaviour {
	private Global global;

	private Animation anim;
	private AnimationState animState;
	private Light light;

	private Material hangarWall;
	private Material hangarLight;
	private Color origHangarWallColor;
	private Color origHangarLight;
	
	// Use this for initialization
	void Start () {
		global = GameObject.Find("Global").GetComponent<Global>();

		anim = GetComponent<Animation>();
		animState = anim["UpgradeLight"];
		light = GetComponent<Light>();

		hangarWall = GameObject.Find("Hangar").GetComponent<Renderer>().sharedMaterials[0];
		hangarLight = GameObject.Find("Hangar/Lighting/Lamp/Light").GetComponent<Renderer>().sharedMaterials[0];
		
		origHangarWallColor = hangarWall.color;
		origHangarLight = hangarLight.color;
	}

	public void TurnOn() {
		anim.wrapMode = WrapMode.Loop;
		anim.Play();

		global.AudioMgr.PlaySoundLooped("Siren");
	}

	public void TurnOff() {
		anim.wrapMode = WrapMode.Loop;
		anim.Stop();

		global.AudioMgr.StopLoopedOnFinish("Siren");
	}

	/// <summary>
	/// Shared materials are assets, so colour changes outlive play mode unless they are reset here.
	/// </summary>
	void OnApplicationQuit() {
		hangarWall.color = origHangarWallColor;
		light.color = Color.white;
		hangarLight.color = origHangarLight;
	}
	
	// Update is called once per frame
	void Update () {
		if (anim.isPlaying) {
			// The light's blue channel sets the blend: red (1,0,0) gives a fully light-coloured
			// wall, white restores the original.
			hangarWall.color = Color.Lerp(light.color, origHangarWallColor, light.color.b);
			hangarLight.color = Color.Lerp(Color.red * 0.5f, origHangarLight, light.color.b);
		}
		else if (hangarWall.color != origHangarWallColor) {
			// Runs once after the animation stops, because the wall then matches its original
			// colour.
			hangarWall.color = origHangarWallColor;
			light.color = Color.white;
			hangarLight.color = origHangarLight;
		}
	}
}
